using UnityEngine;

/// <summary>
/// Classe do banner que exibe os achievements.
/// </summary>
public class AchievementBanner : MonoBehaviour
{
    /// <summary>
    /// Achievement.
    /// </summary>
    private Achievement achievement;

    /// <summary>
    /// Formatação do texto do popup.
    /// </summary>
    private GUIStyle style = new GUIStyle();

    /// <summary>
    /// Obtém se o banner será exibido.
    /// </summary>
    private bool show;

    /// <summary>
    /// Tempo passado de execução deste script.
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Tempo de exibição do banner.
    /// </summary>
    private float showTime = 10f;

    /// <summary>
    /// Tempo da transição entrada e da saída do banner.
    /// </summary>
    private float transitionTime = 1f;

    /// <summary>
    /// Função de inicialização de componentes do jogo.
    /// </summary>
    private void Start()
    {
        this.style.alignment = TextAnchor.MiddleLeft;
        this.style.normal.textColor = Color.white;
        this.style.fontSize = 20;
    }

    /// <summary>
    /// Função que desenha os componentes da interface gráfica e controla sua exibição.
    /// </summary>
    private void OnGUI()
    {
        if (this.show)
        {
            // Time advances only while the banner is shown, and is reset by ShowAchievement. OnGUI
            // runs once per GUI event, so it counts once a frame, at the repaint.
            if (Event.current.type == EventType.Repaint)
            {
                this.elapsedTime += Time.deltaTime;
            }

            float offsetY = 0f;

            // Mostra o popup na parte inferior da tela e desce até a parte superior (transição de entrada).
            if (this.elapsedTime <= this.transitionTime)
            {
                // With transitionTime 1, at 0.25 s the offset is -37.5, so the banner starts 50 px
                // above the top and reaches 0 at 1 s.
                offsetY = -50f * (this.transitionTime - this.elapsedTime);
            }

            // Mostra o popup na parte superior da tela e sobe para sair (transição de saída).
            else if (this.elapsedTime >= this.showTime + this.transitionTime)
            {
                // Leaving starts at 11 s (showTime 10 plus transitionTime 1) and rises 50 px per
                // second until the banner is hidden at 12 s.
                offsetY = -50f * (this.elapsedTime - (this.showTime + this.transitionTime));
            }

            // Fim da exibição.
            if (this.elapsedTime >= this.showTime + (this.transitionTime * 2))
            {
                // The banner's GameObject goes once it is hidden, since each unlock makes its own.
                this.show = false;
                Destroy(this.gameObject);
            }

            // Desenha o popup.
            Global.DrawTextureScaled(new Rect(0f, 0f + offsetY, Global.OriginalScreenWidth, 50f), Global.Black);
            Global.DrawTextureScaled(new Rect(5f, 5f + offsetY, 40f, 40f), this.achievement.Icon);
            Global.LabelScaled(new Rect(50f, 0f + offsetY, Global.OriginalScreenWidth, 50f), this.achievement.Name, this.style);
        }
    }

    /// <summary>
    /// Exibe a notificação de achievement.
    /// </summary>
    /// <param name="achievementToShow">Achievement que será exibido.</param>
    public void ShowAchievement(Achievement achievementToShow)
    {
        // A second call while the banner is visible is ignored, so its sound and name are never
        // shown.
        if (!this.show)
        {
            this.elapsedTime = 0f;
            this.achievement = achievementToShow;
            this.show = true;

            // Toca o som do achievement.
            SoundManager.Instance.PlayFxSound(achievementToShow.Sound);
        }
    }
}
