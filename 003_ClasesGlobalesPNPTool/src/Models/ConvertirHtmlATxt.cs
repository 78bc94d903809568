/*
 * Converts HTML to plain text, one line at a time. HtmlATxt reads the target file line by line and
 * passes each line through HtmlATxtLinea. It then removes tabs and writes each non-empty result to
 * a sibling "_new.txt" file. Finally it hands that file to FuncionesGenerales.EjecutaArchivo.
 */
using ClasesGlobalesPNPTool;
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace ClasesGlobalesPNPTool.Models;

public static class ConvertirHtmlATxt
{
    public static string HtmlATxtLinea(string html)
    {
        Regex ReBreaks = new(@"<(br|BR)\s{0,1}\/{0,1}>", RegexOptions.Multiline);
        Regex ReTabs = new(@"<[^>]*(>|$)", RegexOptions.Multiline);
        Regex ReCR = new(@"(>|$)(\W|\n|\r)+<", RegexOptions.Multiline);
        string txt = html;
        txt = WebUtility.HtmlDecode(txt);
        // Order matters: punctuation or whitespace runs between tags collapse first, then breaks
        // become newlines, then every remaining tag is removed; "a<br/>b" yields "a", a newline,
        // "b".
        txt = ReCR.Replace(txt, "><");
        txt = ReBreaks.Replace(txt, Environment.NewLine);
        txt = ReTabs.Replace(txt, string.Empty);
        return txt;
    }

    public static bool HtmlATxt(string FicheroObjetivo)
    {
        StreamReader SRLocal = new(FicheroObjetivo);
        string Extensión = Path.GetExtension(FicheroObjetivo);
        // "page.html" gives "page_new.txt"; with no extension the whole name is kept.
        string FicheroSalida = FicheroObjetivo[..(FicheroObjetivo.Length - Extensión.Length)] + "_new.txt";

        StreamWriter SWLocal = new(FicheroSalida);
        bool Continuar = true;
        do
        {
            string? LineaLocal = SRLocal.ReadLine();

            if (LineaLocal != null)
            {
                string LineaSalida = HtmlATxtLinea(LineaLocal);
                LineaSalida = LineaSalida.Replace("\t", string.Empty); //TABULADOR
                // Lines left empty after stripping are skipped, so blank lines do not reach the
                // output.
                if (LineaSalida != string.Empty)
                {
                    SWLocal.WriteLine(LineaSalida);
                }
            }
            else
            {
                Continuar = false;
            }
        } while (Continuar);
        SRLocal.Close();
        SWLocal.Close();

        FuncionesGenerales.EjecutaArchivo((FicheroSalida));

        return true;
    }
}
