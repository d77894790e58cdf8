using UnityEngine;

/// <summary>
/// Classe da tela de créditos.
/// </summary>
public class Credits : MonoBehaviour
{
    /// <summary>
    /// Tempo passado de execução do script.
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Tempo passado do fade de saída da tela.
    /// </summary>
    private float fadeTime;

    /// <summary>
    /// Componente visual dos créditos.
    /// </summary>
    private GameObject credits;

    /// <summary>
    /// Background da tela.
    /// </summary>
    private GameObject background;

    /// <summary>
    /// Tempo de transição da entrada e saída desta tela.
    /// </summary>
    private float transitionTime = 0.5f;

    /// <summary>
    /// Altura máxima da caixa de texto dos créditos.
    /// </summary>
    private float height = 2100f;

    /// <summary>
    /// Função de inicialização de componentes do jogo.
    /// </summary>
    private void Start()
    {
        // Toca o som da música dos créditos.
        SoundManager.Instance.SetBackgroundClip("Sounds/Music/Credit");

        // Carrega os componentes visuais.
        this.background = GameObject.Find("Background");
        this.credits = GameObject.Find("Credits");
        // Throws if the text asset or the "Credits" object is missing.
        this.credits.guiText.text = ((TextAsset)Resources.Load("Text/Credits", typeof(TextAsset))).text;

        // Ajustes de tamanho dos componentes visuais.
        Global.ScaleGui();
        Tool.ScaleFont();

        // Ajusta a altura máxima de texto dos créditos de acordo com o tamanho da tela.
        if (Global.ScreenScale <= 0.75f)
        {
            // Smaller screens scroll half as far, 1050 px instead of 2100, before the fade begins.
            this.height *= 0.5f;
        }
    }

    /// <summary>
    /// Função que detecta gestos e cliques.
    /// </summary>
    private void Update()
    {
        this.elapsedTime += Time.deltaTime;

        // Fim de execução dos créditos ao pressionar qualquer tecla.
        if (Input.anyKeyDown)
        {
            // Any key returns to the menu, at any time.
            Application.LoadLevel("Menu");
        }

        // Move o componente dos créditos para cima.
        this.credits.guiText.pixelOffset = new Vector2(this.credits.guiText.pixelOffset.x, this.credits.guiText.pixelOffset.y + 100f * Time.deltaTime);

        // Escurece o background.
        if (this.credits.guiText.pixelOffset.y >= this.height)
        {
            this.fadeTime += Time.deltaTime;
            // Alpha falls from 0.5 to 0 over transitionTime, 0.5 s, and keeps going below zero
            // afterward.
            this.background.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f - (this.fadeTime / transitionTime / 2));
        }
    }

    /// <summary>
    /// Função que desenha os componentes da interface gráfica.
    /// </summary>
    private void OnGUI() 
    {
        // Exibe a animação de transição de entrada desta tela.
        if (this.elapsedTime <= this.transitionTime)
        {
            Global.ShadowBackground(1f - (this.elapsedTime / this.transitionTime));
        }
    }
}
