/*
 * Turns text into audible Morse code. EmiteMorse uppercases the text and looks each letter or
 * digit up in the Alpha or Digit tables. For every dot or dash it calls PlayBeep, which builds a
 * 16-bit mono 44.1 kHz PCM WAV sine tone in memory and plays it with SoundPlayer. All timing comes
 * from Thread.Sleep on the calling thread, scaled by the shared static UnidadDeTiempo.
 */
using System;
using System.IO;
using System.Media;
using System.Threading;

namespace ClasesGlobalesPNPTool
{
public class CodigoMorse
{
    /// <summary>
    /// Length in ms of one Morse unit. EmiteMorse overwrites it with 50 on every call, so the
    /// initial 20 never reaches its timing.
    /// </summary>
    private static int UnidadDeTiempo = 20;
    private static readonly ushort frecuencia = 495;
    /// <summary>
    /// PlayBeep shifts this right by 2, giving a peak sample amplitude of 2000 out of the 32767 a
    /// 16-bit sample allows.
    /// </summary>
    private static readonly ushort volume = 8000;

    /// <summary>
    /// Patterns for A to Z, indexed by uppercase ASCII code minus 65; EmiteMorse plays any symbol
    /// other than '.' as a dash.
    /// </summary>
    private static readonly string[] Alpha = { ".-", "-...", "-.-.", "-..", ".", ".._.", "--.", "....", "..", ".---", "-.-", ".-..", "--", "-.", "---", ".--.", "--.-", ".-.", "...", "-", "..-", "...-", ".--", "-..-", "-.--", "--.." };
    private static readonly string[] Digit = { "-----", ".----", "..---", "...--", "....-", ".....", "-....", "--...", "---..", "----." };

    public static void PlayBeep(int msDuration)
    {
        var mStrm = new MemoryStream();
        var BW = new BinaryWriter(mStrm);
        const int formatChunkSize = 16;
        const int headerSize = 8;
        const short formatType = 1;
        const short tracks = 1;
        const int samplesPerSecond = 44100;
        const short bitsPerSample = 16;
        const short frameSize = tracks * ((bitsPerSample + 7) / 8);
        const int bytesPerSecond = samplesPerSecond * frameSize;
        const int waveSize = 4;
        // For 50 ms this gives 44100 × 50 / 1000 = 2205 samples, 4410 data bytes and a RIFF size
        // of 4 + 8 + 16 + 8 + 4410 = 4446; the decimal cast keeps the product from overflowing int
        // for very long durations.
        int samples = (int)((decimal)samplesPerSecond * msDuration / 1000);
        int dataChunkSize = samples * frameSize;
        int fileSize = waveSize + headerSize + formatChunkSize + headerSize + dataChunkSize;

        // These writes must stay in this order, since they form the RIFF, format and data chunk
        // headers of a PCM WAV; BinaryWriter stores each int and short little-endian.
        BW.Write(0x46464952);
        BW.Write(fileSize);
        BW.Write(0x45564157);
        BW.Write(0x20746D66);
        BW.Write(formatChunkSize);
        BW.Write(formatType);
        BW.Write(tracks);
        BW.Write(samplesPerSecond);
        BW.Write(bytesPerSecond);
        BW.Write(frameSize);
        BW.Write(bitsPerSample);
        BW.Write(0x61746164);
        BW.Write(dataChunkSize);
        // Phase step per sample: 2π × 495 / 44100 ≈ 0.0705 radians.
        double theta = frecuencia * 6.28318530717958647692 / samplesPerSecond;

        double amp = volume >> 2;

        for (int step = 0; step < samples; step++)
        {

            short s = (short)(amp * Math.Sin(theta * step));
            BW.Write(s);
        }
        // Rewinds so SoundPlayer reads the stream from the header.
        mStrm.Seek(0, SeekOrigin.Begin);

        // Play returns without waiting for the sound to finish, which is why EmiteMorse sleeps for
        // each tone's length after calling PlayBeep.
        new SoundPlayer(mStrm).Play();
        BW.Close();
        mStrm.Close();
    }
    public static void EmiteMorse(string Texto)
    {
        // ASCII encoding turns non-ASCII characters into '?', so they match neither range below
        // and stay silent; b is indexed with the same i as Texto.
        byte[] b = System.Text.Encoding.ASCII.GetBytes(Texto.ToUpper());
        string letra = string.Empty;
        UnidadDeTiempo = 50; // Déjalo en 50 para un buen ajuste de transcripción desde el mp3 máximo de sonidobuscado.net

        for (int i = 0; i < Texto.Length; i++)
        {
            letra = string.Empty;
            // For example, '7' is byte 55 and maps to Digit[7]. Lowercase input is already
            // uppercased in b, so 'b' becomes 66 and maps to Alpha[1].
            if (char.IsDigit(Texto[i]) && b[i] >= 48 && b[i] <= 57)
                letra = Digit[b[i] - 48];
            if (char.IsLetter(Texto[i]) && b[i] >= 65 && b[i] <= 90)
                letra = Alpha[b[i] - 65];
            // A space adds 7 units of silence on top of the 3-unit gap left by the letter before
            // it.
            if (Texto[i] == ' ')
            {
                letra = string.Empty;
                Thread.Sleep(UnidadDeTiempo * 7);
            }
            for (int j = 0; j < letra.Length; j++)
            {
                // At 50 ms a lone "E" costs 50 ms of tone (overlapping this sleep), a 50 ms gap
                // and 100 ms more, for 200 ms in all.
                if (letra[j] == '.')
                {
                    PlayBeep(UnidadDeTiempo);
                    Thread.Sleep(UnidadDeTiempo);
                }
                else
                {
                    PlayBeep(UnidadDeTiempo * 3);
                    Thread.Sleep(UnidadDeTiempo * 3);
                }
                // Gap of 1 unit after every symbol.
                Thread.Sleep(UnidadDeTiempo);

            }
            // Two more units after the last symbol make a 3-unit letter gap.
            if (letra.Length > 0)
                Thread.Sleep(UnidadDeTiempo * 2);
            
        }
    }
}
}
