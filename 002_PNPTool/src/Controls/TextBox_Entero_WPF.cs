using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace PNPTool.Controls
{
	/// <summary>
	/// Text box for whole numbers. AceptaValoresNegativos is left false unless a caller sets it.
	/// </summary>
	public class TextBox_Entero_WPF : TextBox
	{
		public bool AceptaValoresNegativos { get; set; }

		public TextBox_Entero_WPF()
		{
			// Three characters at most, counting a leading minus sign.
			MaxLength = 3;
			PreviewTextInput += NumberValidationTextBox;
			VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
		}

		private bool AceptaModificacion(string Texto)
		{
			// Aceptamos que haya un "-" si sólo hay uno y está al principio
			if (Texto == "-")
			{
				// Si no aceptamos un número negativo ya directamente devolvemos que no vale
				if (!AceptaValoresNegativos)
				{
					return false;
				}

				// A minus is allowed only once and only with the caret at the start.
				if (!Text.Contains('-') && SelectionStart == 0)
				{
					return true;
				}
			}

			return false;
		}

		private void NumberValidationTextBox(Object sender, TextCompositionEventArgs e)
		{
			bool Cambio = AceptaModificacion(e.Text);
			// Only the last character of the input is tested; a dot or comma is always rejected.
			if (!(Char.IsDigit(e.Text, e.Text.Length - 1) || Cambio))
			{
				e.Handled = true;
			}
		}
	}
}
