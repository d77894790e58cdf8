using UnityEngine;

/// <summary>
/// Classe da tela de achievements.
/// </summary>
public class AchievementsScreen : MonoBehaviour
{
    /// <summary>
    /// Tempo passado de execução do script.
    /// </summary>
    private float elapsedTime;

    /// <summary>
    /// Formatação do nome do achievement.
    /// </summary>
    private GUIStyle NameStyle = new GUIStyle();

    /// <summary>
    /// Formatação da descrição do achievement.
    /// </summary>
    private GUIStyle DescriptionStyle = new GUIStyle();

    /// <summary>
    /// Formatação da label do total de achievements obtidos sobre o total de achievements.
    /// </summary>
    private GUIStyle CountStyle;

    /// <summary>
    /// Posição atual do scroll.
    /// </summary>
    private Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Efeito inercial ao arrastar a scroll view.
    /// </summary>
    private float scrollVelocity;

    /// <summary>
    /// Efeito inercial ao arrastar a scroll view.
    /// </summary>
    private float timeTouchPhaseEnded;

    /// <summary>
    /// Efeito inercial ao arrastar a scroll view.
    /// </summary>
    private float inertiaDuration = 0.5f;

    /// <summary>
    /// Tempo de transição de entrada e saída desta tela.
    /// </summary>
    private float transitionTime = 0.5f;
    
    /// <summary>
    /// Função de inicialização de componentes do jogo.
    /// </summary>
    private void Start()
    {
        // Carrega as fontes com seus tamanhos pré-definidos e cores.
        this.NameStyle.font = (Font)Resources.Load("Fonts/Medium/Arial20", typeof(Font));
        // Color32 channels range from 0 to 255, and 255 alpha makes the text opaque.
        this.NameStyle.normal.textColor = new Color32(244, 207, 105, 255);
        this.DescriptionStyle.font = (Font)Resources.Load("Fonts/Medium/Arial16", typeof(Font));
        this.DescriptionStyle.normal.textColor = new Color32(163, 176, 186, 255);
        this.DescriptionStyle.wordWrap = true;
        // The count label copies the name font and color but aligns to the right.
        this.CountStyle = new GUIStyle(this.NameStyle);
        this.CountStyle.alignment = TextAnchor.UpperRight;
                
        // Ajusta o tamanho do gui.        
        Global.ScaleGui();
    }

    /// <summary>
    /// Função que detecta gestos e cliques.
    /// </summary>
    private void Update()
    {
        this.elapsedTime += Time.deltaTime;
        
        // Volta a tela do menu.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Menu");
        }

        // Move a scroll.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Moved)
            {
                // Adding the touch delta directly keeps the content moving with the finger.
                this.scrollPosition.y += touch.deltaPosition.y;

                // Only moves of at least 10 px set the fling speed, so a slow stop before release
                // keeps the last fast velocity.
                if (Mathf.Abs(touch.deltaPosition.y) >= 10f)
                {
                    // Velocity is in pixels per second, for example a 20 px move in 0.02 s gives
                    // 1000.
                    this.scrollVelocity = touch.deltaPosition.y / touch.deltaTime;
                }

                this.timeTouchPhaseEnded = Time.time;
            }
        }

        // Efeito de inércia ao mover a scroll.
        if (Input.touchCount == 0 && this.scrollVelocity != 0f)
        {
            // t runs from 0 at release to 1 after inertiaDuration, 0.5 s.
            float t = (Time.time - this.timeTouchPhaseEnded) / this.inertiaDuration;
            float frameVelocity = Mathf.SmoothStep(this.scrollVelocity, 0f, t);
            this.scrollPosition.y += frameVelocity * Time.deltaTime;
            if (t >= 1f)
            {
                this.scrollVelocity = 0f;
            }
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
            // The overlay fades from opaque to clear during the first 0.5 s.
            Global.ShadowBackground(1f - (this.elapsedTime / this.transitionTime));
        }

        GUI.depth = 10;
        // Scaling around the screen center lets the layout use fixed pixel sizes designed for one
        // reference resolution.
        GUIUtility.ScaleAroundPivot(new Vector2(Global.ScreenScale, Global.ScreenScale), new Vector2(Screen.width / 2f, Screen.height / 2f));
        // The content height is 110 px per row of two, so 5 achievements need 3 rows and 330 px.
        this.scrollPosition = GUI.BeginScrollView(new Rect((Screen.width / 2f) - 460, (Screen.height / 2f) - 200, 950, 330), this.scrollPosition, new Rect(0, 0, 920, 110 * Mathf.CeilToInt(AchievementManager.Instance.Count / 2f)));

        // Desenha os itens dos achievements de acordo com a scroll.
        for (int row = 0; row < Mathf.CeilToInt(AchievementManager.Instance.Count / 2f); row++)
        {
            for (int column = 0; column < 2; column++)
            {
                // Items fill left to right, then top to bottom: index 3 is row 1, column 1.
                int index = (row * 2) + column;

                if (index < AchievementManager.Instance.Count && AchievementManager.Instance.AchievementsOrdered[index] != null)
                {
                    // Exibe o ícone do achievement.
                    if (AchievementManager.Instance.AchievementsOrdered[index].Icon)
                    {
                        // The check uses Icon but draws LockedIcon while locked, so a missing
                        // LockedIcon draws nothing.
                        GUI.DrawTexture(new Rect(115 + (column * 360) + 10, (row * 110) + 10, 80, 80), AchievementManager.Instance.AchievementsOrdered[index].IsLocked ? AchievementManager.Instance.AchievementsOrdered[index].LockedIcon : AchievementManager.Instance.AchievementsOrdered[index].Icon);
                    }

                    // Exibe o nome do achievement.
                    GUI.Label(new Rect(115 + (column * 360) + 100, (row * 110) + 20, 220, 25), AchievementManager.Instance.AchievementsOrdered[index].Name, this.NameStyle);

                    // Exibe a descrição do achievement.
                    GUI.Label(new Rect(115 + (column * 360) + 100, (row * 110) + 50, 220, 50), AchievementManager.Instance.AchievementsOrdered[index].Description, this.DescriptionStyle);
                }
            }
        }

        GUI.EndScrollView();

        // Exibe o total de achievements obtidos sobre o total de achievements.
        Global.LabelCentered(new Rect(260f, -200f, 80f, 25f), AchievementManager.Instance.UnlockedCount + " / " + AchievementManager.Instance.Count, this.CountStyle);
    }
}
