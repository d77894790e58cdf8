using System;
using UnityEngine;

/// <summary>
/// Classe genérica para criar botões.
/// </summary>
public class BoxButton : MonoBehaviour
{
    /// <summary>
    /// Textura a ser exibida quando está carregando.
    /// </summary>
    public Texture loadingTexture;

    /// <summary>
    /// Som do click no botão.
    /// </summary>
    public AudioClip clickedSound;

    /// <summary>
    /// Nome do nível a ser carregado ao clicar no botão.
    /// </summary>
    public string screenToLoad;

    /// <summary>
    /// Define se o botão está clicado.
    /// </summary>
    private bool isClicked;

    /// <summary>
    /// Tempo passado de execução deste script.
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Tempo de transição da cor de fundo da tela quando o botão é clicado.
    /// </summary>
    private float loadingTime = 0.5f;

    /// <summary>
    /// Envento de Click.
    /// </summary>
    public event EventHandler Clicked;

    /// <summary>
    /// Função de inicialização de componentes do jogo.
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// Função que detecta gestos e cliques.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Without a collider the button never reacts; hits beyond 100 units are ignored.
            if (this.collider && this.collider.Raycast(ray, out hit, 100f))
            {
                this.Click();
            }
        }

        // The timer counts only after a click and feeds the loading overlay delay.
        if (this.isClicked)
        {
            this.elapsedTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Função que trata o evento de click no botão.
    /// </summary>
    private void Click()
    {
        // Once clicked, the button ignores further clicks, and nothing happens while any level is
        // loading or when no scene name is set.
        if (!this.isClicked && !string.IsNullOrEmpty(this.screenToLoad) && !Application.isLoadingLevel)
        {
            this.isClicked = true;

            // Chama o evento de click.
            if (Clicked != null)
            {
                // Listeners run before the sound and before the load starts.
                Clicked(this, new EventArgs());
            }

            // Toca som do click.
            if (this.clickedSound)
            {
                SoundManager.Instance.PlayFxSound(this.clickedSound);
            }

            // Inicia a operação de carregamento da próxima tela.
            Application.LoadLevelAsync(this.screenToLoad);
        }
    }

    /// <summary>
    /// Função que desenha os componentes da interface gráfica.
    /// </summary>
    private void OnGUI()
    {
        // Exibe o background semitransparente.
        if (this.isClicked && this.elapsedTime >= this.loadingTime && this.loadingTexture != null)
        {
            GUI.depth = 1;
            Global.ShadowBackground(0.5f);
            // Negative half sizes center the texture on the point that DrawTextureCentered uses.
            Global.DrawTextureCentered(new Rect(-loadingTexture.width / 2f, -loadingTexture.height / 2f, loadingTexture.width, loadingTexture.height), loadingTexture);
        }
    }
}
