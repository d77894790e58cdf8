using UnityEngine;

/// <summary>
/// Classe genérica para criar botões.
/// </summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Textura inicial.
    /// </summary>
    private Texture textureBase;

    /// <summary>
    /// Textura de hover (passar o mouse em cima) ou clicado.
    /// </summary>
    public Texture textureHover;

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
    /// Define se a próxima tela começou a ser carregada.
    /// </summary>
    private bool isLoading;

    /// <summary>
    /// Tempo passado de execução deste script.
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Tempo do efeito visual de hover (passar o mouse em cima).
    /// </summary>
    private float effectTime = 0.25f;

    /// <summary>
    /// Tempo de transição da cor de fundo da tela quando o botão é clicado.
    /// </summary>
    private float loadingTime = 0.5f;

    /// <summary>
    /// Tamanho do botão no efeito de hover (passar o mouse em cima).
    /// </summary>
    private float effectSize = 1f;

    /// <summary>
    /// Função de inicialização de componentes do jogo.
    /// </summary>
    private void Start()
    {
        // The starting texture is saved so OnMouseExit can restore it after hover.
        this.textureBase = this.guiTexture.texture;
    }

    /// <summary>
    /// Função que detecta gestos e cliques.
    /// </summary>
    private void Update()
    {
        foreach (Touch toque in Input.touches)
        {
            if (toque.phase == TouchPhase.Began)
            {
                // Touches are tested here in addition to OnMouseDown; Click's isClicked guard
                // stops a double trigger.
                if (guiTexture.HitTest(toque.position))
                {
                    this.Click();
                }
            }
        }

        // Inicia a operação de carregamento da próxima tela com um delay (para exibir a tela de loading).
        if (this.isClicked)
        {
            this.elapsedTime += Time.deltaTime;

            // Loading waits effectTime, 0.25 s, so the growth effect plays before the load starts,
            // and isLoading makes the call happen only once.
            if (!this.isLoading && this.elapsedTime >= this.effectTime)
            {
                this.isLoading = true;
                Application.LoadLevelAsync(this.screenToLoad);
            }
        }
    }

    /// <summary>
    /// Função que detecta quando o mouse passa em cima do botão.
    /// </summary>
    private void OnMouseEnter()
    {
        if (this.textureHover != null)
        {
            this.guiTexture.texture = this.textureHover;
        }
    }

    /// <summary>
    /// Função que detecta quando o mouse sai de cima do botão.
    /// </summary>
    private void OnMouseExit()
    {
        if (this.textureBase != null)
        {
            this.guiTexture.texture = this.textureBase;
        }
    }

    /// <summary>
    /// Função que detecta se o botão foi clicado.
    /// </summary>
    private void OnMouseDown()
    {
        this.Click();
    }

    /// <summary>
    /// Função que trata o evento de click no botão.
    /// </summary>
    private void Click()
    {
        if (!this.isClicked && !string.IsNullOrEmpty(this.screenToLoad) && !Application.isLoadingLevel)
        {
            this.isClicked = true;

            // Exibe a textura de hover no botão.
            if (this.textureHover != null)
            {
                this.guiTexture.texture = this.textureHover;
            }

            // Toca som do click.
            SoundManager.Instance.PlayFxSound(this.clickedSound);
        }
    }

    /// <summary>
    /// Função que desenha os componentes da interface gráfica.
    /// </summary>
    private void OnGUI()
    {
        GUI.depth = 1;

        // Efeito de crescimento de tamanho do botão ao clicar.
        if (this.isClicked && this.textureHover != null)
        {
            // Alpha falls from 1 to 0 over 0.25 s while the copy grows, for example half
            // transparent at 0.125 s.
            GUI.color = new Color(1f, 1f, 1f, Mathf.Clamp01(1f - (this.elapsedTime / this.effectTime)));
            // The GUITexture position is in viewport units with y pointing up, while GUI y points
            // down, hence the 1 - y flip; the growth is split across both sides so the copy stays
            // centered, reaching double size with effectSize 1.
            GUI.DrawTexture(new Rect(Screen.width * this.transform.position.x + this.guiTexture.pixelInset.x - (this.guiTexture.pixelInset.width * this.effectSize * (this.elapsedTime / this.effectTime) / 2), Screen.height * (1 - this.transform.position.y) - this.guiTexture.pixelInset.y - this.guiTexture.pixelInset.height - (this.guiTexture.pixelInset.height * this.effectSize * (this.elapsedTime / this.effectTime) / 2), this.guiTexture.pixelInset.width * (1 + (this.effectSize * (this.elapsedTime / this.effectTime))), this.guiTexture.pixelInset.height * (1 + (this.effectSize * (this.elapsedTime / this.effectTime)))), this.textureHover);
            // The color is reset so other GUI drawn later is not faded.
            GUI.color = Color.white;
        }

        // Exibe o background semitransparente e a textura de loading.
        if (this.isLoading && this.elapsedTime >= this.loadingTime && this.loadingTexture != null)
        {
            Global.ShadowBackground(0.5f);
            Global.DrawTextureCentered(new Rect(-loadingTexture.width / 2f, -loadingTexture.height / 2f, loadingTexture.width, loadingTexture.height), loadingTexture);
        }
    }
}
