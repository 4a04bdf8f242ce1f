using System;
using System.Security.Cryptography;
using System.Text;

namespace RevEnc
{
    /// <summary>
    /// Descifra los valores cifrados de la configuración: texto en Base64, TripleDES (ECB, PKCS7)
    /// con la clave MD5 de <c>clave</c>, texto plano en UTF-8.
    /// </summary>
    public static class Encode
    {
        public static string Decriptar(string cifrado, string clave)
        {
            using (MD5 md5 = MD5.Create())
            using (TripleDES tdes = TripleDES.Create())
            {
                tdes.Key = md5.ComputeHash(Encoding.UTF8.GetBytes(clave));
                tdes.Mode = CipherMode.ECB;
                tdes.Padding = PaddingMode.PKCS7;
                byte[] datos = Convert.FromBase64String(cifrado);
                using (ICryptoTransform descifrador = tdes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(descifrador.TransformFinalBlock(datos, 0, datos.Length));
                }
            }
        }
    }
}
