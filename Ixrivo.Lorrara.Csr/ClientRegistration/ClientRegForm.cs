/*
 * Declares the document and applicant types that a host fills in, and a dialog that turns them
 * into a registration container folder. The host sets the public fields before the form is shown.
 * OnLoad copies them into the list and the thumbprint box. The "Сформировать" button then calls
 * Build, which reads the thumbprint back, creates a uniquely named folder under OutputFolder,
 * copies each document file into it and writes the serialized REG_TRANS_DOC_DESC_02 description
 * beside them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.Framework.Serialization;
using Ixrivo.Lorrara.Csr.RegTransportContainer;

namespace Ixrivo.Lorrara.Csr.ClientRegistration
{
    public enum ContentType { Pdf, Tiff, Xml }

    /// <summary>A document put into a registration container.</summary>
    public interface IDocument
    {
        string CodeSvdreg { get; set; }
        ContentType ContentType { get; set; }
        string OriginalFileName { get; set; }
    }

    /// <summary>A document of a legal entity's (or sole trader's) registration package.</summary>
    public class DocumentUl : IDocument
    {
        public string CodeSvdreg { get; set; }
        public ContentType ContentType { get; set; }
        public string OriginalFileName { get; set; }
    }

    public class DeclarantType
    {
        public string Fam;
        public string Nam;
        public string Otch;
        public string Inn;
        public string Email;
    }

    /// <summary>
    /// Dialog that builds a registration transport container: it lists the documents and applicants and,
    /// on "Сформировать", writes into OutputFolder a folder with the documents and the container
    /// description (REG_TRANS_DOC_DESC_02.xml). The signing certificate's thumbprint (Sha1) may be edited.
    /// </summary>
    public class ClientRegForm : Form
    {
        public List<IDocument> Documents = new List<IDocument>();
        public List<DeclarantType> Declarants = new List<DeclarantType>();
        /// <summary>
        /// When Fl is set, Build writes it as the only applicant and leaves Declarants out of the
        /// description.
        /// </summary>
        public DeclarantType Fl;
        public string Sha1 = "";
        public string AppFolderPath = "";
        public string VerPrg = "";
        public string Role = "";
        public string NameP = "";
        public string Ogrn = "";
        public string KodDok = "";
        /// <summary>
        /// Written as the ДокумОборот attribute, "0" or "1".
        /// </summary>
        public REG_TRANS_DOC_DESC_02.ДокумОборотТип ДокумОборот;
        public string OutputFolder = "";

        /// <summary>Folder the last "Сформировать" wrote, or null.</summary>
        public string ContainerFolder { get; private set; }

        private readonly ListBox list = new ListBox { Dock = DockStyle.Fill };
        private readonly TextBox sha1 = new TextBox { Dock = DockStyle.Top };

        public ClientRegForm()
        {
            Text = "Формирование транспортного контейнера";
            Size = new Size(640, 420);
            var make = new Button { Text = "Сформировать", Dock = DockStyle.Bottom, Height = 32 };
            make.Click += (s, e) =>
            {
                // An exception from Build is shown as a message and leaves DialogResult unset, so
                // the dialog stays open and ContainerFolder keeps its previous value.
                try
                {
                    Build();
                    MessageBox.Show("Контейнер сформирован: " + ContainerFolder);
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Контейнер не сформирован: " + ex.Message, "Ошибка");
                }
            };
            Controls.Add(list);
            // Docked controls are laid out from the last added: the button takes the bottom, the
            // label the top, the text box goes under the label, and the list fills the rest.
            Controls.Add(sha1);
            Controls.Add(new Label { Text = "Отпечаток (SHA1) сертификата подписи", Dock = DockStyle.Top });
            Controls.Add(make);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The fields are read only here, so values set after the form has loaded reach neither
            // the list nor the box.
            sha1.Text = Sha1;
            list.Items.Add(KodDok + " " + NameP + " " + Ogrn);
            foreach (var d in Declarants) list.Items.Add("Заявитель: " + d.Fam + " " + d.Nam + " " + d.Otch + " ИНН " + d.Inn);
            foreach (var d in Documents) list.Items.Add("Документ " + d.CodeSvdreg + ": " + Path.GetFileName(d.OriginalFileName));
        }

        /// <summary>Writes the container folder; the thumbprint typed in the dialog is kept in Sha1.</summary>
        public void Build()
        {
            // The edited thumbprint replaces Sha1 before the description is built, so Отпечаток
            // carries the trimmed text the user entered.
            Sha1 = sha1.Text.Trim();
            // A fresh GUID in "N" form (32 hex digits) gives each call its own folder;
            // CreateDirectory also creates any missing parent folders.
            string folder = Path.Combine(OutputFolder, "Container_" + KodDok + "_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var desc = new REG_TRANS_DOC_DESC_02
            {
                КодДок = KodDok,
                ДокумОборот = ДокумОборот,
                ВерсПрог = VerPrg,
                Роль = Role,
                Отпечаток = Sha1,
                СвСубъект = new REG_TRANS_DOC_DESC_02.Субъект { НаимПолн = NameP, ОГРН = Ogrn },
                Заявители = (Fl != null ? new[] { Fl } : Declarants.ToArray()).Select(d => new REG_TRANS_DOC_DESC_02.Заявитель
                {
                    Фамилия = d.Fam, Имя = d.Nam, Отчество = d.Otch, ИНН = d.Inn, ЭлПочта = d.Email
                }).ToArray(),
                Документы = Documents.Select(d => new REG_TRANS_DOC_DESC_02.Документ
                {
                    КодСвед = d.CodeSvdreg, ИмяФайла = Path.GetFileName(d.OriginalFileName), ТипСодерж = d.ContentType.ToString()
                }).ToArray(),
            };
            // Files are copied under their bare names, which matches ИмяФайла in the description,
            // and an existing file of that name is overwritten.
            foreach (var d in Documents)
                File.Copy(d.OriginalFileName, Path.Combine(folder, Path.GetFileName(d.OriginalFileName)), true);
            // The description is written last, so it only appears after every document was copied.
            File.WriteAllText(Path.Combine(folder, "REG_TRANS_DOC_DESC_02.xml"), Serializer.Serialize(desc, Encoding.UTF8), Encoding.UTF8);
            ContainerFolder = folder;
        }
    }
}
