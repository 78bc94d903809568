/*
 * Left navigation bar: six of its buttons are wired in the constructor and hand a DonarModelo
 * address to the owner through the HayClick callback, while the PayPal and Telegram handlers call
 * DonarModelo directly.
 */
using ClasesGlobalesPNPTool.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PNPTool.Controls.Setup
{
	/// <summary>
	/// Lógica de interacción para Barra_Izquierda.xaml
	/// </summary>
	public partial class Barra_Izquierda : UserControl
	{
		/// <summary>
		/// Set by the owner to receive the chosen Uri; when it is null, a click does nothing.
		/// </summary>
		public Action<Uri> HayClick { get; set; }
		public Barra_Izquierda()
		{
			InitializeComponent();
			Boton_Noticias.Click += Boton_Noticias_Click;
			Boton_Terminos.Click += Boton_Terminos_Click;
			Boton_Changelog.Click += Boton_Changelog_Click;
			Boton_Mecenas.Click += Boton_Mecenas_Click;
			Boton_Traductores.Click += Boton_Traductores_Click;
			Boton_Equipo.Click += Boton_Equipo_Click;
		}

		/// <summary>
		/// This handler is not subscribed in the constructor and does not go through HayClick.
		/// </summary>
		private void Boton_PayPal_Click(object sender, RoutedEventArgs e)
		{
			DonarModelo.Boton_Donar_Click();
		}

		private void Boton_Telegram_Click(object sender, RoutedEventArgs e)
		{
			DonarModelo.AbrirTelegram();
		}
		private void Boton_Noticias_Click(object sender, RoutedEventArgs e)
		{
			HayClick?.Invoke(DonarModelo.URLNews());
		}

		private void Boton_Traductores_Click(object sender, RoutedEventArgs e)
		{
			HayClick?.Invoke(DonarModelo.URLTraductores());
		}

		private void Boton_Mecenas_Click(object sender, RoutedEventArgs e)
		{
			HayClick?.Invoke(DonarModelo.URLMecenas());
		}

		private void Boton_Equipo_Click(object sender, RoutedEventArgs e)
		{
			HayClick?.Invoke(DonarModelo.URLEquipo());
		}

		private void Boton_Changelog_Click(object sender, RoutedEventArgs e)
		{
			HayClick?.Invoke(DonarModelo.URLChangelog());
		}

		private void Boton_Terminos_Click(object sender, RoutedEventArgs e)
		{
			HayClick?.Invoke(DonarModelo.URLTerminosCondiciones());
		}
	}
}
