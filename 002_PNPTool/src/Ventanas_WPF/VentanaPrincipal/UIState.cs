/*
 * Holds main-window UI flags and a resize value. The constructor calls Reset, so a new instance
 * and a reset one share the same defaults: every flag false and ValorResize 100.
 */
namespace PNPTool.Ventanas_WPF.VentanaPrincipal
{
    public class UIState
    {
        public bool BarraHerramientasContraida { get; set; }
        public bool IsDragging { get; set; }
        public bool EstaAbriendoProyecto { get; set; }
        public double ValorResize { get; set; }
        public UIState()
        {
            Reset();
        }
        public void Reset()
        {
            BarraHerramientasContraida = false;
            IsDragging = false;
            EstaAbriendoProyecto = false;
            ValorResize = 100;
        }
    }
}
