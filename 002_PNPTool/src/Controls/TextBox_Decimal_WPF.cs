using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace PNPTool.Controls
{
	/// <summary>
	/// Text box for decimal numbers: keystrokes are filtered in PreviewTextInput and commas are
	/// rewritten to dots once the text changes.
	/// </summary>
	public class TextBox_Decimal_WPF : TextBox
	{
		public bool AceptaValoresNegativos { get; set; }
		public TextBox_Decimal_WPF()
		{
			// Six characters at most, counting any dot or leading minus sign.
			MaxLength = 6;
			AceptaValoresNegativos = false;
			PreviewTextInput += DecimalNumberValidationTextBox;
			TextChanged += TextoCambia;
			VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
		}

		private void TextoCambia(object sender, TextChangedEventArgs e)
		{
			// Sustituimos el "," por "." de forma forzada.
			if (Text.Contains(','))
			{
				// The caret goes to the end after the replace, because assigning Text resets it.
				// Replacing does not change the length, so Length is still the right end.
				int Posicion = Text.Length;
				Text = Text.Replace(',', '.');
				Select(Posicion, 0);
			}
		}

		private bool CompruebaModificacion(string Cadena)
		{
			// Aceptamos que haya un punto si sólo hay uno
			if (Cadena == "." || Cadena == ",")
			{
				// A comma is accepted here too, because TextoCambia turns it into a dot; the check
				// is against the dot only.
				if (!Text.Contains('.'))
				{
					return true;
				}
			}

			// Aceptamos que haya un "-" si sólo hay uno y está al principio
			if (Cadena == "-")
			{
				// Si no aceptamos un número negativo ya directamente devolvemos que no vale
				if (!AceptaValoresNegativos)
				{
					return false;
				}

				if (!Text.Contains('-') && SelectionStart == 0)
				{
					return true;
				}
			}

			return false;
		}

		private void DecimalNumberValidationTextBox(Object sender, TextCompositionEventArgs e)
		{
			bool Cambio = CompruebaModificacion(e.Text);
			// Only the last character is tested, so a composed string with a digit at the end
			// passes whole.
			if (!(Char.IsDigit(e.Text, e.Text.Length - 1) || Cambio))
			{
				e.Handled = true;
			}
		}

	}
}
