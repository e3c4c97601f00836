/*
 * Encrypts and decrypts strings with AES-256 under one key that PBKDF2 derives from a fixed
 * password and salt, so every run derives the same key and can read what another run wrote.
 * Szyfrujv2 puts a fresh IV in front of the cipher text and Base64-encodes both together.
 * Deszyfrujv2 splits that IV off again before decrypting.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Pomocne
{
    /// <summary>
    /// Reversible protection of the values the programs keep in their settings (user, connection
    /// string). Szyfrujv2 gives Base64 of a random IV followed by the AES cipher text; Deszyfrujv2
    /// reads that form back, so Deszyfrujv2(Szyfrujv2(x)) == x.
    /// </summary>
    public static class Szyfrowanie
    {
        private static readonly byte[] Sol = Encoding.UTF8.GetBytes("Pomocne.Szyfrowanie.v2");

        private static Aes UtworzAes()
        {
            Aes aes = Aes.Create();
            // PBKDF2 runs 1000 iterations over the fixed password and salt, and taking 32 bytes
            // gives a 256-bit key.
            using (Rfc2898DeriveBytes klucz = new Rfc2898DeriveBytes("Pomocne|Ustawienia|v2", Sol, 1000))
            {
                aes.Key = klucz.GetBytes(32);
            }
            return aes;
        }

        public static string Szyfrujv2(string tekst)
        {
            using (Aes aes = UtworzAes())
            {
                // A new random IV on every call makes the same text encrypt to different output
                // each time.
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    // Leaving this using block flushes the last padded block before ToArray. For
                    // example, 5 bytes of UTF-8 become 16 bytes of IV plus 16 of cipher text,
                    // which is 44 Base64 characters.
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] dane = Encoding.UTF8.GetBytes(tekst ?? "");
                        cs.Write(dane, 0, dane.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public static string Deszyfrujv2(string zaszyfrowany)
        {
            byte[] dane = Convert.FromBase64String(zaszyfrowany);
            using (Aes aes = UtworzAes())
            {
                // BlockSize is 128 bits, so the first 16 bytes are taken as the IV.
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(dane, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform dekoder = aes.CreateDecryptor())
                {
                    byte[] tekst = dekoder.TransformFinalBlock(dane, iv.Length, dane.Length - iv.Length);
                    return Encoding.UTF8.GetString(tekst);
                }
            }
        }
    }
}
