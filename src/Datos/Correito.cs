/*
 * Builds and sends one HTML email over SMTP. The constructor reads the sender, To, Bcc, Reply-To,
 * host and optional credentials from application settings into a single MailMessage. Later calls
 * change that message. AdjuntarImagen adds inline images and returns an img tag to put in Cuerpo,
 * and the recipient methods replace or add To addresses. Enviar then copies Asunto and Cuerpo into
 * the message and sends it. Dispose releases and nulls the message, so every other call must come
 * before it.
 */
using System;
using System.Text;

using System.Net.Mail;
using System.Net;
using RevEnc;

namespace Datos
{
    public class Correito : IDisposable
    {
        /// <summary>
        /// The single message that every method shares; recipients and attachments build up here
        /// until Enviar sends it.
        /// </summary>
        private MailMessage mensaje;
        private string de, deDisp;
        private string[] para;
        private string[] paraCco;
        private string host;
        public string Asunto { set; get; }
        public StringBuilder Cuerpo { set; get; }
        /// <summary>
        /// Write-only shortcut that replaces Cuerpo with a new builder holding the given text,
        /// dropping anything appended before.
        /// </summary>
        public string Mensaje { set { this.Cuerpo = new StringBuilder(value); } }

        // Devuelve el tag de la imagen para incluir en el cuerpo del mail con referencia a la imagen que esta en Attachments
        public String AdjuntarImagen(String contentID, String imagePath)
        {
            try
            {
                // The attachment is loaded from a file path, and a missing or unreadable file
                // throws here. The catch turns that into an empty tag, so the body simply leaves
                // the image out.
                Attachment inline = new Attachment(imagePath);
                inline.ContentId = contentID;
                inline.ContentDisposition.Inline = true;
                inline.ContentDisposition.DispositionType = "inline";
                this.mensaje.Attachments.Add(inline);
                // The cid: prefix points at ContentId; for example, contentID "logo" gives <img
                // src="cid:logo" >, which ties the tag to this attachment.
                return "<img src=\"cid:" + contentID + "\" >";
            }
            catch
            {
                return "";
            }
        }

        // Devuelve el tag de la imagen para incluir en el cuerpo del mail con referencia a la imagen que esta en Attachments
        public String AdjuntarImagen(String contentID, String imagePath,int height)
        {
            try
            {
                Attachment inline = new Attachment(imagePath);
                inline.ContentId = contentID;
                inline.ContentDisposition.Inline = true;
                inline.ContentDisposition.DispositionType = "inline";
                this.mensaje.Attachments.Add(inline);
                // Same tag with a height attribute; for example, height 40 adds height="40".
                return "<img src=\"cid:" + contentID + "\" height=\""+height+"\">";
            }
            catch
            {
                return "";
            }
        }


        public Correito()
        {
            Asunto = "Información";
            mensaje = new MailMessage();
            // GetParam returns "" for missing settings instead of null, so the Split calls below
            // always get a string.
            de = GetParam("MailDe");
            deDisp = GetParam("MailDeDisp");
            para = GetParam("MailPara").Split(new char[] { ';' });
            paraCco = GetParam("MailCco").Split(new char[] { ';' });
            try
            {
                // Credentials are optional. If reading or decrypting fails, usuario stays "" and
                // Enviar sends without credentials.
                usuario = GetParamCrypt("MailUser");
                password = GetParamCrypt("MailPwd");
            }
            catch
            {
            }
            host = GetParam("MailHost");
            Cuerpo = new StringBuilder("");
            
            // MailAddress throws on an empty or malformed address, so construction fails when
            // MailDe is missing.
            mensaje.From=new MailAddress(de,deDisp);
            for(int i=0;i<para.Length;i++)
            {
                string psMailPara = para[i].Trim();
                try
                {
                    // Blank entries, such as those from empty settings or trailing semicolons, are
                    // skipped instead of failing.
                    if (psMailPara != "")
                        mensaje.To.Add(psMailPara);
                }
                catch
                {
                    throw new Exception("Imposible agregar el e-mail: " + psMailPara);
                }

            }
            //Incorporo los BCC
            for (int i = 0; i < paraCco.Length; i++)
            {
                string psMailPara = paraCco[i].Trim();
                try
                {
                    if (psMailPara != "")
                        mensaje.Bcc.Add(psMailPara);
                }
                catch
                {
                    throw new Exception("Imposible agregar el e-mail: " + psMailPara);
                }

            }            


            //Busco ReplyTo
            try
            {
                string ms = GetParam("MailResp");
                if (ms != "")
                {
                    string[] mr = ms.Split(new char[] { ';' });
                    foreach (string mrr in mr)
                    {
                        // Reply-to entries are neither trimmed nor filtered. A bad address throws,
                        // and the outer catch keeps the addresses already added.
                        mensaje.ReplyToList.Add(mrr);
                    }
                }
            }
            catch
            {
            }
            // UTF-8 for body and subject keeps accented text, such as the default subject, intact.
            mensaje.BodyEncoding = System.Text.Encoding.UTF8;
            mensaje.SubjectEncoding = System.Text.Encoding.UTF8;
        }


        private string usuario="", password="";
        internal string GetParamCrypt(string str)
        {
            // The decryption key comes from its own MailCrypt setting.
            string mailCrypGuid = GetParam("MailCrypt");
            string texto = GetParam(str);
            return Encode.Decriptar(texto, mailCrypGuid);
        }

        internal string GetParam(string param)
        {
            try
            {
                // AppSettings returns null for an unknown key, and the exception from calling
                // ToString on it is caught so the method returns "".
                return System.Configuration.ConfigurationManager.AppSettings[param].ToString();
            }
            catch
            {
                return "";
            }

        }


        public void AgregarPara(string email)
        {
            try
            {
                mensaje.To.Add(email);
            }
            catch
            {
                throw new Exception("Imposible agregar el e-mail: " + email);
            }
        }

        public void FijarPara(String[] datos)
        {
            // Replaces the To list rather than adding to it. Each entry is trimmed, but unlike the
            // constructor, an empty or invalid entry throws out of the loop.
            mensaje.To.Clear();
            for (int i = 0; i < datos.Length; i++)
            {
                mensaje.To.Add(datos[i].Trim());
            }
            // Storing the array keeps Enviar's length check in step with this call.
            this.para = datos;
        }

        public string Para
        {
            set {
                if (value == "")
                    throw new System.ArgumentNullException("No se ingresó destinatario");

                // A single recipient replaces any earlier To addresses.
                mensaje.To.Clear();
                mensaje.To.Add(value.Trim());
                this.para = new string[] {value};
            }
        }

        public void Enviar()
        {
            // Sending is skipped only when para is empty. After construction para has at least one
            // entry, because splitting an empty setting gives one empty string.
            if (this.para.Length == 0)
                return;
            // The body is always sent as HTML so that img tags from AdjuntarImagen render.
            mensaje.IsBodyHtml = true;
            mensaje.Subject = Asunto;
            mensaje.Body = Cuerpo.ToString(); 
            SmtpClient smtp = new SmtpClient();
            smtp.Host = host;
            smtp.UseDefaultCredentials = false;
            // With default credentials turned off, a blank user name means the client sends with
            // no credentials.
            if (usuario != "")
            {
                smtp.Credentials = new NetworkCredential(usuario, password);
            }

            try
            {
                smtp.Send(mensaje);
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        

        public void Dispose()
        {
            // The null check makes repeated Dispose calls harmless; after disposal, Enviar and the
            // recipient methods fail on the null message.
            if (mensaje != null)
            {
                mensaje.Dispose();
                mensaje = null;
            }
        }
    }
}
