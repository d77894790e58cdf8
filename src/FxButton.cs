/// <summary>
/// Classe do botão de controle de som de efeito.
/// </summary>
public class FxButton : ToggleButton
{
    /// <summary>
    /// Função que executa mesmo se o GameObject está inativo.
    /// </summary>
    private void Awake()
    {
        // Define o estado inicial do botão com relação ao seu correspondente no SoundManager.
        this.isActive = !SoundManager.Instance.MuteFxSound;
    }

    /// <summary>
    /// Troca o estado dos botões.
    /// </summary>
    protected override void Toggle()
    {
        // Chama a classe base.
        base.Toggle();

        // Habilita ou desabilita o som de fx.
        SoundManager.Instance.MuteFxSound = !this.isActive;
    }
}
