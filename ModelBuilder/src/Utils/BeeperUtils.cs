namespace ModelBuilder.Utils
{
    using System;
    using System.IO;
    using System.Media;

    /// <summary>
    /// Utility functions for beeping
    /// </summary>
    public static class BeeperUtils
    {
        /// <summary>
        /// Outputs tone on computer's speaker
        /// </summary>
        /// <param name="Amplitude">Volume of tone between 0 and 1000</param>
        /// <param name="Frequency">Frequency in Hz</param>
        /// <param name="Duration">Tenths of seconds duration</param>
        public static void Beep(int Amplitude, int Frequency, int Duration)
        {
            // Mono plays through ALSA; without a sound card its SoundPlayer.PlaySync never returns.
            if (Type.GetType("Mono.Runtime") != null && !Directory.Exists("/dev/snd")) return;
            // Scales amplitude 0..1000 to the 16-bit range: 1000 gives 32767, 0 gives -1. Values
            // above 1000 overflow Int16 and Convert.ToInt16 throws.
            double A = ((Amplitude * (System.Math.Pow(2, 15))) / 1000) - 1;
            // Phase step per sample at 44100 Hz; 441 Hz gives 2π/100, one cycle every 100 samples.
            double DeltaFT = 2 * Math.PI * Frequency / 44100.0;

            // 4410 samples per tenth of a second, so Duration 5 gives 22050 samples.
            int Samples = 4410 * Duration;
            // Four bytes per sample frame: two 16-bit channels.
            Int32 Bytes = Samples * 4;
            // RIFF/WAVE header for 16-bit stereo PCM at 44100 Hz; 176400 is the byte rate, 44100 ×
            // 4.
            Int32[] Hdr = new Int32[] { 
        0x46464952, 36 + Bytes,  
        0x45564157, 0x20746d66,  
        16, 0x20001,     
        44100,    176400,        
        0x100004,        
        0x61746164,      
        Bytes};          

            using (MemoryStream MS = new MemoryStream(44 + Bytes))
            using (BinaryWriter BW = new BinaryWriter(MS))
            {
                foreach (Int32 dw in Hdr) BW.Write(dw);
                for (int T = 0; T < Samples; T++)
                {
                    Int16 Sample = Convert.ToInt16(A * Math.Sin(DeltaFT * T));
                    BW.Write(Sample);
                    // Written twice, once per stereo channel.
                    BW.Write(Sample);
                }
                BW.Flush();
                // Rewinds so SoundPlayer reads from the header.
                MS.Seek(0, System.IO.SeekOrigin.Begin);
                using (SoundPlayer SP = new SoundPlayer(MS))
                {
                    // Blocks the calling thread until the tone finishes.
                    SP.PlaySync();
                }
            }
        }
    }
}
