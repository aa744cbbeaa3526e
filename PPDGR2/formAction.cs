/*
 * Manages registration application forms in a WinForms host: it builds the editing form for a form
 * name or a numeric registration type, loads and saves the application data as XML in .dg2 files,
 * imports external XML, and exports, validates and prints it. Numeric IdVidReg codes go through
 * WhatForm to a form name, and every switch that builds a form or picks an exporter keys on that
 * name. Callers hold the current form, data object and file name and pass them by ref, so these
 * methods dispose and replace them in place. The only shared state is VersProg, which uploadForm
 * sets and the export and container steps read later. Working folders come from the settings:
 * Spr_path for schemas and print files, Out_path for exports and logs, Doc_path for documents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Ixrivo.Lorrara.Csr.VxConvXMLFormat16;
using Ixrivo.Lorrara.Csr.VxEditControls16;
using Ixrivo.Lorrara.Csr.CsrObjects;
using Ixrivo.Lorrara.Csr.Framework.Serialization;
using Ixrivo.Lorrara.Csr.VxEditFormsUL16;
using Infragistics.Win.UltraWinTabControl;
using System.Xml;
using System.IO;
using PdfiumViewer;
using Ixrivo.Lorrara.Csr.ClientRegistration;
using System.Net;
using SevenZip;
using Ixrivo.Lorrara.Csr.RegTransportContainer;
using CommonTaxServices.Classifiers.FIAS;


namespace PPDGR2
{



    /// <summary>
    /// Static helper holding no state except VersProg; the form, data object and file name stay
    /// with the caller and are replaced through ref parameters, so a caller must keep using the
    /// references these methods hand back.
    /// </summary>
    public static class formAction
    {
        /// <summary>
        /// Version string written into exported files and into the container; uploadForm overwrites
        /// it on every call, so it stays empty until the first export or print, and UploadAnyForm
        /// and the container step of printForm read whatever the latest call left.
        /// </summary>
        static string VersProg = "";

        /// <summary>
        /// Builds a fresh editing form for a form name and returns its registration type code, or 0
        /// when setup is incomplete or the name is unknown. Each returned code is one WhatForm maps
        /// back to the same form: "P11001" gives R11001 and 100001, and WhatForm(100001) is
        /// "Р11001". For an unknown name the old form is still removed and disposed when it had a
        /// parent, but form is not reassigned.
        /// </summary>
        public static int createForm(ref VxEditForm form, string formName)
        {
            // All three working folders must be set before any form is opened; a blank or
            // whitespace-only setting shows a prompt to configure the paths and returns 0 with the
            // old form left untouched.
            if (Properties.Settings.Default.Spr_path.Trim() == "" || Properties.Settings.Default.Out_path.Trim() == "" || Properties.Settings.Default.Doc_path.Trim() == "")
            {
                MessageBox.Show("Прежде чем приступить к работе, необходимо настроить пути к рабочим каталогам");
                return 0;
            }
            // Only a form placed in a parent container is detached and disposed; an unparented
            // previous form is simply replaced by the new reference.
            if (form != null && form.Parent != null)
            {
                form.Parent.Controls.Remove(form);
                form.Dispose();
            }
            int frmType = 0;
            // Each case pairs a form class with its type code; some names map to a class with a
            // different number, such as P15016 to R15001 and P18002 to R18002_22.
            switch (formName)
            {
                case "P11001":
                    form = new R11001();
                    frmType = 100001;
                    break;
                case "P12016":
                    form = new R12016();
                    frmType = 113011;
                    break;
                case "P12003":
                    form = new R12003();
                    frmType = 123011;
                    break;
                case "P13014":
                    form = new R13014();
                    frmType = 121011;
                    break;
                case "P15016":
                    form = new R15001();
                    frmType = 100010;
                    break;
                case "P16002":
                    form = new R16002();
                    frmType = 100063;
                    break;
                case "P18002":
                    form = new R18002_22();
                    frmType = 111041;
                    break;
                case "Р18003":
                    form = new R18003();
                    frmType = 111061;
                    break;
                case "Р18004":
                    form = new R18004();
                    frmType = 111071;
                    break;
                case "Р19001":
                    form = new R19001();
                    frmType = 141461;
                    break;
                case "Р19002":
                    form = new R19002();
                    frmType = 141471;
                    break;
                case "P17001":
                    form = new R17001();
                    frmType = 100006;
                    break;
                case "P21001":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R21001();
                    frmType = 2100111;
                    break;
                case "P24001":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R24001();
                    frmType = 2200011;
                    break;
                case "P24002":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R24002();
                    frmType = 2200012;
                    break;
                case "P26001":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R26001();
                    frmType = 2300011;
                    break;
                case "P26002":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R26002();
                    frmType = 2300012;
                    break;
                case "Р34001":
                    form = new R34001();
                    frmType = 170221;
                    break;
                case "Р34002":
                    form = new R34002();
                    frmType = 99906;
                    break;
                case "Р38001":
                    form = new R38001();
                    frmType = 99903;
                    break;
                default:
                    // The unknown-name branch returns 0, which callers can tell apart from a valid
                    // type code because no case above produces 0.
                    MessageBox.Show("Форма не реализована!");
                    frmType = 0;
                    break;
            }
            // Tab hiding runs only for a form built above, since on the default branch form may
            // still be null or the old, disposed form.
            if (frmType != 0)
            {
                DeleteWrongTabs(ref form);
            }
            return frmType;
        }

        /// <summary>
        /// Hides every tab whose caption starts with the Russian word for documents or for comment,
        /// together with the edit controls on those tabs, then hides every validator whose control
        /// name contains either word. Tabs and controls are made invisible; none is removed from
        /// the form.
        /// </summary>
        public static void DeleteWrongTabs(ref VxEditForm form)
        {
            foreach (UltraTab tab in form.tabControl.Tabs)
            {
                // The caption is cut to at most nine characters, the length of both words, so
                // "Комментарии" becomes "Комментар" and matches, and a shorter caption is compared
                // whole instead of making Substring throw.
                if (tab.Text.Substring(0, Math.Min(tab.Text.Length, 9)) == "Документы" || tab.Text.Substring(0, Math.Min(tab.Text.Length, 9)) == "Комментар")
                {
                    // Only children derived from VxEditBaseControl are hidden; other controls on
                    // the tab page keep their visibility, though the whole tab is hidden next.
                    for (int i = 0; i < tab.TabPage.Controls.Count; i++)
                    {
                        if (tab.TabPage.Controls[i] is Ixrivo.Lorrara.Csr.VxEditControls16.VxEditBaseControl)
                        {
                            tab.TabPage.Controls[i].Visible = false;
                        }
                    }
                    tab.Visible = false;
                }
            }
            // Validators are matched by substring, not prefix, so a control name containing either
            // word anywhere is hidden, not just one that begins with it.
            foreach (Ixrivo.Lorrara.Csr.CsrValidate.IValidator vl in form.Control.CsrControls)
            {
                if (vl.CSRControlName.IndexOf("Документы") >= 0 || vl.CSRControlName.IndexOf("Комментар") >= 0)
                {
                    vl.IsVisible = false;
                }
            }
        }

        /// <summary>
        /// Copies what the registration container needs from the data object into cont: KodDok from
        /// WhatForm, NaimP, OGRN and the declarant list. The UL branch is taken when the first UL
        /// entry exists and is not empty; otherwise an IP entry makes it the IP branch; with
        /// neither, only KodDok and Soun are set and isIP is left as it was. Declarants are
        /// appended, so cont should arrive with an empty list.
        /// </summary>
        public static void fillContainer(ref RP cont, CSRObjectGVxod mainCSRObject)
        {
            // KodDok holds the form name, e.g. IdVidReg 121011 gives "Р13014", or the
            // not-recognised text for an unknown code.
            cont.KodDok = WhatForm(mainCSRObject.IdVidReg.Value);
            cont.Soun = "";

            if (mainCSRObject.UL.Any() && !mainCSRObject.UL[0].IsEmptyOrDefault())
            {
                cont.isIP = false;
                // NaimP is filled only for Р11001 and Р18002; it takes NameP of the UL entry when
                // not empty, else NameP of its first NameUL entry, and stays unset when both are
                // missing.
                if (cont.KodDok == "Р11001" || cont.KodDok == "Р18002")
                {
                    if ((mainCSRObject.UL[0].NameP.Value != ""))
                    {
                        cont.NaimP = mainCSRObject.UL[0].NameP.Value;
                    }
                    else if (mainCSRObject.UL[0].NameUL.Any())
                    {
                        cont.NaimP = mainCSRObject.UL[0].NameUL[0].NameP.Value;
                    }
                }
                // In the UL branch OGRN is taken from the first UL entry only; later UL entries
                // are not read.
                cont.OGRN = mainCSRObject.UL[0].OGRN.Value;
                // Each GOtpr entry adds one declarant, even one with no FLObj, which is then added
                // with none of its fields set; only the first FLObj and its first ContactObj are
                // read.
                for (int i = 0; i < mainCSRObject.UL[0].GOtpr.Count; i++)
                {
                    DeclarantType dc = new DeclarantType();
                    if (mainCSRObject.UL[0].GOtpr[i].FLObj.Any())
                    {
                        dc.Fam = mainCSRObject.UL[0].GOtpr[i].FLObj[0].FL.FamFL.Value;
                        dc.Nam = mainCSRObject.UL[0].GOtpr[i].FLObj[0].FL.NameFL.Value;
                        dc.Otch = mainCSRObject.UL[0].GOtpr[i].FLObj[0].FL.OtchFL.Value;
                        dc.Inn = mainCSRObject.UL[0].GOtpr[i].FLObj[0].FL.INN.Value;
                        if (mainCSRObject.UL[0].GOtpr[i].FLObj[0].ContactObj.Any())
                        {
                            dc.Email = mainCSRObject.UL[0].GOtpr[i].FLObj[0].ContactObj[0].Contact.EMail.Value;
                        }
                    }
                    cont.Declarants.Add(dc);
                }
            }
            else if (mainCSRObject.IP.Any())
            {
                cont.isIP = true;
                DeclarantType dc = new DeclarantType();
                // The declarant comes from the first IPFL entry when its FamFL is not empty,
                // otherwise from the matching fields on the IP entry itself.
                if (mainCSRObject.IP[0].IPFL.Any() && !mainCSRObject.IP[0].IPFL[0].FamFL.IsEmpty())
                {
                    dc.Fam = mainCSRObject.IP[0].IPFL[0].FamFL.Value;
                    dc.Nam = mainCSRObject.IP[0].IPFL[0].NameFL.Value;
                    dc.Otch = mainCSRObject.IP[0].IPFL[0].OtchFL.Value;
                    dc.Inn = mainCSRObject.IP[0].IPFL[0].INN.Value;
                }
                else
                {
                    dc.Fam = mainCSRObject.IP[0].FamFL.Value;
                    dc.Nam = mainCSRObject.IP[0].NameFL.Value;
                    dc.Otch = mainCSRObject.IP[0].OtchFL.Value;
                    dc.Inn = mainCSRObject.IP[0].INN.Value;
                }
                // In the IP branch the e-mail always comes from the top-level EMail of the data
                // object, not from IPFL, and only one declarant is ever added.
                dc.Email = mainCSRObject.EMail.Value;
                //Внести ОГРНИП
                cont.OGRN = mainCSRObject.IP[0].OGRNIP.ToString();
                cont.Declarants.Add(dc);
            }
        }


        /// <summary>
        /// Lets the user pick a .dg2 file, deserializes it into a new data object and builds the
        /// form WhatForm names for its IdVidReg. Returns true only when the file was read and the
        /// form recognised; false on cancel, a deserialization error or an unknown form, and on
        /// both failures EditFileName and the data object are cleared. csr is stored inverted as
        /// PrzPPDGR. The new form has no parent or Dock setting, so the caller must place it.
        /// </summary>
        public static bool loadForm(ref VxEditForm form, ref CSRObjectGVxod mainCSRObject, ref string EditFileName, bool csr)
        {
            string file = "";
            OpenFileDialog OP = new OpenFileDialog();
            OP.Filter = "Файл заявления (*.dg2)|*.dg2";
            OP.FilterIndex = 1;
            OP.RestoreDirectory = true;

            // When a current file is set, its folder is used if it exists, else the user's
            // documents folder; with no current file, Doc_path is used when set and
            // GetDirectoryName of it exists, else the documents folder.
            if (EditFileName != "")
            {
                if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(EditFileName)))
                {
                    OP.InitialDirectory = System.IO.Path.GetDirectoryName(EditFileName);
                }
                else
                {
                    OP.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
            }
            else if (Properties.Settings.Default.Doc_path.Trim() != "" && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Properties.Settings.Default.Doc_path)))
            {
                OP.InitialDirectory = Properties.Settings.Default.Doc_path;
            }
            else
            {
                OP.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // With no current file name a numbered default is proposed, the first Документ<n>.dg2
            // not yet present in the start folder.
            if (System.IO.Path.GetFileName(EditFileName) != "")
            {
                OP.FileName = System.IO.Path.GetFileName(EditFileName);
            }
            else
            {
                OP.FileName = GetNewDocName(OP.InitialDirectory);
            }
            // Cancelling the dialog returns false and leaves the form, data object and file name
            // exactly as they were.
            if (OP.ShowDialog() == DialogResult.OK)
            {
                // A fresh object is created before reading so nothing from the previous
                // application carries over; it replaces the caller's object even when reading
                // later fails.
                mainCSRObject = new CSRObjectGVxod();
                mainCSRObject.PrzPPDGR = !csr;
                file = OP.FileName;
                EditFileName = file;
                // DoEvents processes pending window messages, such as the repaint after the dialog
                // closes, before the read ties up the UI thread.
                Application.DoEvents();
                FileStream fi = new FileStream(file, FileMode.Open, FileAccess.Read);
                XmlTextReader reader = new XmlTextReader(fi);
                reader.WhitespaceHandling = WhitespaceHandling.None;
                // A null XmlResolver stops the reader from fetching external resources referenced
                // by the file, such as a DTD.
                reader.XmlResolver = null;
                // Every node the reader reaches is handed to DeSerialize, and a single false
                // return aborts the whole load.
                while (reader.Read())
                {
                    if (!mainCSRObject.DeSerialize(reader))
                    {
                        MessageBox.Show("Ошибка десериализации");
                        EditFileName = "";
                        // Clear(0) empties the partly filled object, and the form is removed and
                        // set to null, so the caller ends with no form after a failed read.
                        mainCSRObject.Clear(0);
                        if (form != null && form.Parent != null)
                        {
                            form.Parent.Controls.Remove(form);
                            form.Dispose();
                            form = null;
                        }
                        return false;
                    }
                }
                fi.Close();
                // After a successful read the old form is dropped before the new one is built.
                if (form != null && form.Parent != null)
                {
                    form.Parent.Controls.Remove(form);
                    form.Dispose();
                }
                // idvidReg doubles as a success flag: the default branch below sets it to 0 so the
                // check after the switch takes the failure path.
                int idvidReg = mainCSRObject.IdVidReg.Value;
                // These labels use a Cyrillic "Р", matching what WhatForm returns.
                switch (WhatForm(idvidReg))
                {
                    case "Р11001":
                        form = new R11001();
                        break;
                    case "Р17001":
                        form = new R17001();
                        break;
                    case "Р12016":
                        form = new R12016();
                        break;
                    case "Р12003":
                        form = new R12003();
                        break;
                    case "Р13014":
                        form = new R13014();
                        break;
                    case "Р15016":
                        form = new R15001();
                        break;
                    case "Р16002":
                        form = new R16002();
                        break;
                    case "Р21001":
                        form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R21001();
                        break;
                    case "Р24001":
                        form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R24001();
                        break;
                    case "Р24002":
                        form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R24002();
                        break;
                    case "Р26001":
                        form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R26001();
                        break;
                    case "Р26002":
                        form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R26002();
                        break;
                    case "Р34001":
                        form = new R34001();
                        break;
                    case "Р34002":
                        form = new R34002();
                        break;
                    case "Р38001":
                        form = new R38001();
                        break;
                    case "Р18002":
                        form = new R18002_22();
                        break;
                    case "Р18003":
                        form = new R18003();
                        break;
                    case "Р18004":
                        form = new R18004();
                        break;
                    case "Р19001":
                        form = new R19001();
                        break;
                    case "Р19002":
                        form = new R19002();
                        break;
                    default:
                        MessageBox.Show("Форма не распознана!");
                        idvidReg = 0;
                        break;
                }
                // Success hides the document and comment tabs whatever csr was, unlike
                // TestShowForm, which does so only when PrzPPDGR is set.
                if (idvidReg != 0)
                {
                    formAction.DeleteWrongTabs(ref form);
                    return true;
                }
                else
                {
                    // An unrecognised form resets the file name and data object the same way a
                    // failed read does, and returns false.
                    EditFileName = "";
                    mainCSRObject.Clear(0);
                    if (form != null && form.Parent != null)
                    {
                        form.Parent.Controls.Remove(form);
                        form.Dispose();
                    }
                    return false;
                }
            }
            return false;
        }

        static void Extract(Stream archiveStream)
        {
            using (var extractor = new SevenZipExtractor(archiveStream))
            {
                foreach (var entry in extractor.ArchiveFileData)
                {
                    if (!entry.IsDirectory)
                        using (MemoryStream dataStream = new MemoryStream())
                        {
                            extractor.ExtractFile(entry.Index, dataStream);
                            var name = Path.GetFileName(entry.FileName);
                            var data = dataStream.ToArray();
                        }
                }
            }
        }
        /// <summary> 
        /// Печать формы
        /// </summary>
        /// <param name="form">Сама открытая форма</param>
        /// <param name="mainCSRObject">Структура заявления</param>
        /// <param name="vers">Версия ПГ ППДГР</param>
        /// <param name="wndHand">Для автомата</param>
        public static void printForm(VxEditForm form, CSRObjectGVxod mainCSRObject, string vers, int wndHand)
        {
            // Calls ToUpper on the data object, then builds the application XML through
            // uploadForm; an empty result means validation failed or the user declined, and
            // nothing is printed. For Р13014 with the PDF setting on and IdVidOtpr 32 on the first
            // GOtpr, the PDF comes from a remote service and goes into a registration container;
            // every other case goes to the local print module.
            mainCSRObject.ToUpper();

            // Passing false for NoFileMessage makes UploadAnyForm skip writing the .xml file and
            // word its prompts for printing; the call also stores vers, prefixed with ППДГР_, in
            // VersProg before the container step reads it.
            string doc = uploadForm(form, mainCSRObject, "ППДГР_" + vers, false);
            if (doc != "")
            {
                //Выбор типа формы
                if (mainCSRObject != null && Properties.Settings.Default.PDF && WhatForm(mainCSRObject.IdVidReg.Value) == "Р13014"
                    && mainCSRObject.UL != null && mainCSRObject.UL[0].GOtpr != null && mainCSRObject.UL[0].GOtpr[0].IdVidOtpr.Value == 32)
                {
                    // Any failure in the remote path, from the request to the container, is
                    // rethrown as ApplicationException; a message containing "(407)", the HTTP
                    // proxy-authentication status, gets a text advising support or turning off
                    // online printing of Р13014 in the settings.
                    try
                    {
                        //готовим запрос
                        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(@"https://service.nalog.ru/regin/rs/pdf");
                        httpWebRequest.Method = "POST";
                        httpWebRequest.ContentType = "application/xml";
                        // The whole XML document is the request body; the writer is disposed
                        // before GetResponse, which completes the body before the response is
                        // requested.
                        using (var streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                        {
                            streamWriter.WriteLine(doc);
                        }

                        //делаем запрос, ждем ответа
                        var httpResponse = httpWebRequest.GetResponse() as HttpWebResponse;

                        //вытаскиваем бинарный pdf регистрационного доумнета 
                        MemoryStream pdfStream = new MemoryStream();

                        if (httpResponse != null)
                        {
                            string fileZipName = "Default";
                            using (var responseStream = httpResponse.GetResponseStream())
                            using (MemoryStream archive = new MemoryStream())
                            {
                                // The response is copied into memory and opened as an archive;
                                // only its first entry is used, its name becoming the base name of
                                // both output paths and its bytes filling pdfStream.
                                responseStream.CopyTo(archive);
                                using (var extractor = new SevenZipExtractor(archive))
                                {
                                    fileZipName = Path.GetFileName(extractor.ArchiveFileNames[0]);
                                    extractor.ExtractFile(0, pdfStream);
                                }
                            }

                            // Example: an entry named a.pdf gives Save_a.pdf in Doc_path, handed
                            // to the viewer, and a.pdf in Out_path, attached to the container.
                            string generatedFile = Path.Combine(Properties.Settings.Default.Doc_path, "Save_" + fileZipName);
                            string saveFile = Path.Combine(Properties.Settings.Default.Out_path, fileZipName);
                            frmPDFViewer pdf = new frmPDFViewer();

                            // Only a viewer result of 1 leads on to the container; any other value
                            // ends printing with no further step.
                            int shtampFlag = pdf.Start(pdfStream, generatedFile);
                            if (shtampFlag == 1)
                            {
                                MessageBox.Show("Документ в формате pdf сохранен в каталог выгруженных файлов: " + saveFile + Environment.NewLine + "он автоматически добавлен в список Документы контейнера и будет удален после выхода из режима формирования контейнера");

                                //Вызов формы контейнера
                                using (var container = new ClientRegForm())
                                {
                                    // The PDF becomes the only document of the container, with
                                    // document code 010030 set on it.
                                    DocumentUl item = new DocumentUl();
                                    item.CodeSvdreg = "010030";
                                    using (BinaryWriter bw = new BinaryWriter(new FileStream(saveFile, FileMode.OpenOrCreate)))
                                    {
                                        // pdfStream is rewound because extraction left its
                                        // position after the written bytes; the copy goes to the
                                        // Out_path file the container refers to through
                                        // OriginalFileName.
                                        pdfStream.Position = 0;
                                        pdfStream.CopyTo(bw.BaseStream);
                                        bw.Flush();
                                    }

                                    item.ContentType = ContentType.Pdf;
                                    item.OriginalFileName = saveFile;
                                    container.Documents = new List<IDocument>() { item };

                                    //Параметры контейнера 
                                    RP cont = new RP();
                                    container.Sha1 = Properties.Settings.Default.Sha1;
                                    container.AppFolderPath = Properties.Settings.Default.Doc_path;
                                    container.VerPrg = VersProg;
                                    container.Role = Properties.Settings.Default.Signer_Type;
                                    // fillContainer only runs with both a form and a data object;
                                    // otherwise cont keeps whatever the RP constructor set.
                                    if (form != null && mainCSRObject != null)
                                    {
                                        formAction.fillContainer(ref cont, mainCSRObject);
                                    }

                                    // In the IP case the first declarant is also set as Fl; every
                                    // declarant is then copied field by field into the container's
                                    // own DeclarantType list.
                                    if (cont.Declarants.Count > 0 && cont.isIP)
                                    {
                                        container.Fl = new Ixrivo.Lorrara.Csr.ClientRegistration.DeclarantType();
                                        container.Fl.Fam = cont.Declarants[0].Fam;
                                        container.Fl.Nam = cont.Declarants[0].Nam;
                                        container.Fl.Otch = cont.Declarants[0].Otch;
                                        container.Fl.Email = cont.Declarants[0].Email;
                                        container.Fl.Inn = cont.Declarants[0].Inn;
                                    }
                                    container.NameP = cont.NaimP;
                                    container.Ogrn = cont.OGRN;
                                    container.KodDok = cont.KodDok;
                                    // The document flow type is Item1 for the IP case and Item0
                                    // for every other case, including one where fillContainer
                                    // found neither UL nor IP.
                                    if (cont.isIP)
                                    {
                                        container.ДокумОборот = REG_TRANS_DOC_DESC_02.ДокумОборотТип.Item1;
                                    }
                                    else
                                    {
                                        container.ДокумОборот = REG_TRANS_DOC_DESC_02.ДокумОборотТип.Item0;
                                    }
                                    container.OutputFolder = Properties.Settings.Default.Out_path;
                                    container.Declarants = new List<Ixrivo.Lorrara.Csr.ClientRegistration.DeclarantType>();
                                    foreach (var d in cont.Declarants)
                                    {
                                        Ixrivo.Lorrara.Csr.ClientRegistration.DeclarantType dc = new Ixrivo.Lorrara.Csr.ClientRegistration.DeclarantType()
                                        {
                                            Fam = d.Fam,
                                            Nam = d.Nam,
                                            Otch = d.Otch,
                                            Inn = d.Inn,
                                            Email = d.Email
                                        };
                                        container.Declarants.Add(dc);
                                    }
                                    // ShowDialog blocks until the user closes the container form;
                                    // the using block disposes it after the Sha1 and cleanup steps
                                    // below.
                                    container.ShowDialog();
                                    // A non-blank Sha1 left by the dialog is saved to settings, so
                                    // the next container starts with it.
                                    if (container.Sha1.Trim() != "")
                                    {
                                        Properties.Settings.Default.Sha1 = container.Sha1;
                                        Properties.Settings.Default.Save();
                                    }

                                    //Удаляем временный файл, а Stream уничтожится с закрытием процесса
                                    if (File.Exists(saveFile))
                                    {
                                        try
                                        {
                                            File.Delete(saveFile);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //Вывод текста ошибки
                        if (ex.Message.IndexOf("(407)") > 0)
                        {
                            throw new ApplicationException("Ошибка при работе с удаленным сервисом. Свяжитесь с тех.поддержкой или отключите в Настройках ППДГР печать формы Р13014 через on-line сервис.");
                        }
                        throw new ApplicationException("Ошибка при работе с удаленным сервисом " + ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        // The print module is a COM object created from its CLSID. If it is not
                        // registered, creation fails and the outer catch reports that the module
                        // is missing. Only Windows has COM servers; elsewhere (Mono on Linux) the
                        // creation aborts the runtime, so there the module counts as missing.
                        if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                            throw new PlatformNotSupportedException();
                        TAXDOCPrt.TAXDOCPrint p = (TAXDOCPrt.TAXDOCPrint)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("CFD2F2DD-0151-4C65-8B21-69F18718EB83")));
                        // Errors from setting the print folder or from the preview are wrapped
                        // with a preview prefix; the outer ApplicationException handler rethrows
                        // them, so only failures in creating the module, including the non-Windows
                        // case, get the missing-module message.
                        try
                        {
                            //Печать через пакет фирмы
                            p.PrintTiffFolder = Path.Combine(Properties.Settings.Default.Spr_path, "Print");
                            ((TAXDOCPrt._TAXDOCPrint)p).PreviewData(ref doc, wndHand, null);
                        }
                        catch (Exception ex)
                        {
                            throw new ApplicationException("Просмотр: " + ex.Message);
                        }
                    }
                    catch (ApplicationException ex)
                    {
                        throw ex;
                    }
                    catch (Exception ex)
                    {
                        throw new ApplicationException("Не найден модуль печати. " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Нажали "запись" в основной форме. Выполняется принудительное сохранение формы в файл dg
        /// </summary>
        /// <param name="form">Основная форма</param>
        /// <param name="mainCSRObject">Структура формы</param>
        /// <param name="EditFileName">Файл формы</param>
        public static void SaveBeforeExit(VxEditForm form, CSRObjectGVxod mainCSRObject, string EditFileName)
        {
            // With a known file name the data is written straight over that file; otherwise a save
            // dialog proposes the next free numbered name. The XML is built in a MemoryStream and
            // the file opened with FileMode.Create only afterwards, so an exception in
            // SaveAndValidate or Serialize leaves an existing file untouched. In the first branch
            // every error is shown in a message box; in the dialog branch only write errors are
            // caught, and errors while building the XML reach the caller.
            if (EditFileName != "")
            {
                try
                {
                    MemoryStream mem = new MemoryStream();
                    XmlTextWriter xmlWriter = new XmlTextWriter(mem, Encoding.UTF8);
                    xmlWriter.Formatting = Formatting.Indented;
                    // SaveAndValidate on the form runs before Serialize, the same order every save
                    // path in this class keeps.
                    form.SaveAndValidate();
                    mainCSRObject.Serialize(xmlWriter);
                    // Flush pushes the writer's buffered output into mem; without it the file
                    // could be written short.
                    xmlWriter.Flush();
                    FileStream fs = new FileStream(EditFileName, FileMode.Create);
                    mem.Position = 0;
                    mem.WriteTo(fs);
                    fs.Close();
                }
                catch (Exception exc)
                {
                    MessageBox.Show(string.Format("Ошибка при сохранении файла " + EditFileName + "\n{0}", exc), "Внимание",
                        MessageBoxButtons.OK);
                }

            }
            else
            {
                string file = "";
                // The dialog opens in Doc_path when GetDirectoryName of it exists, else in the
                // user's documents folder, with the first free Документ<n>.dg2 there as the
                // proposed name.
                SaveFileDialog SF = new SaveFileDialog();
                SF.Filter = "Файл заявления (*.dg2)|*.dg2";
                SF.FilterIndex = 1;
                SF.RestoreDirectory = true;
                if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Properties.Settings.Default.Doc_path)))
                {
                    SF.InitialDirectory = Properties.Settings.Default.Doc_path;
                }
                else
                {
                    SF.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                SF.FileName = GetNewDocName(SF.InitialDirectory);
                // Cancelling the dialog saves nothing and gives no message.
                if (SF.ShowDialog() == DialogResult.OK)
                {
                    file = SF.FileName;
                    MemoryStream mem = new MemoryStream();
                    XmlTextWriter xmlWriter = new XmlTextWriter(mem, Encoding.UTF8);
                    xmlWriter.Formatting = Formatting.Indented;
                    form.SaveAndValidate();
                    mainCSRObject.Serialize(xmlWriter);
                    xmlWriter.Flush();
                    try
                    {
                        FileStream fs = new FileStream(file, FileMode.Create);
                        mem.Position = 0;
                        mem.WriteTo(fs);
                        fs.Close();
                        EditFileName = file;
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(string.Format("Ошибка при сохранении файла " + file + "\n{0}", exc), "Внимание",
                            MessageBoxButtons.OK);
                    }

                }
            }
        }


        /// <summary>
        /// Нажали "запись" в форме панели, при этом form не null. Сохранение формы
        /// </summary>
        /// <param name="form"></param>
        /// <param name="mainCSRObject"></param>
        /// <param name="EditFileName"></param>
        public static bool saveForm(ref VxEditForm form, ref CSRObjectGVxod mainCSRObject, ref string EditFileName)
        {
            // Saves the form's data to a .dg2 file and returns false only when the user cancels
            // the save dialog; a null form, a finished write and a write error shown in a message
            // box all return true. With a current file name the user is first asked whether to
            // keep it: Yes overwrites that file without a dialog, No opens the dialog.
            // EditFileName changes only after a successful write to a newly chosen file.
            if (form != null)
            {
                string file = "";
                SaveFileDialog SF = new SaveFileDialog();
                SF.Filter = "Файл заявления (*.dg2)|*.dg2";
                SF.FilterIndex = 1;
                SF.RestoreDirectory = true;
                bool isNewFile = true;
                // The start folder prefers the current file's folder, then Doc_path, then the
                // user's documents folder; it only matters when the dialog is shown.
                if (EditFileName != "")
                {
                    if (MessageBox.Show("Сохранить форму в файл с текущим названием " + EditFileName + "?", "Сохранение", MessageBoxButtons.YesNo) == DialogResult.Yes) isNewFile = false;
                    if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(EditFileName)))
                    {
                        SF.InitialDirectory = System.IO.Path.GetDirectoryName(EditFileName);
                    }
                    else if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Properties.Settings.Default.Doc_path)))
                    {
                        SF.InitialDirectory = Properties.Settings.Default.Doc_path;
                    }
                    else
                    {
                        SF.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                }
                else if (Properties.Settings.Default.Doc_path.Trim() != "" && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(Properties.Settings.Default.Doc_path)))
                {
                    SF.InitialDirectory = Properties.Settings.Default.Doc_path;
                }
                else
                {
                    SF.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                if (isNewFile) SF.FileName = GetNewDocName(SF.InitialDirectory);
                // The dialog path is reached when there is no current name or the user answered
                // No, and it proposes the first free numbered name in the start folder.
                if (isNewFile)
                {
                    if (SF.ShowDialog() == DialogResult.OK)
                    {
                        file = SF.FileName;
                        MemoryStream mem = new MemoryStream();
                        XmlTextWriter xmlWriter = new XmlTextWriter(mem, Encoding.UTF8);
                        xmlWriter.Formatting = Formatting.Indented;
                        form.SaveAndValidate();
                        mainCSRObject.Serialize(xmlWriter);
                        xmlWriter.Flush();
                        try
                        {
                            FileStream fs = new FileStream(file, FileMode.Create);
                            mem.Position = 0;
                            mem.WriteTo(fs);
                            fs.Close();
                            EditFileName = file;
                        }
                        catch (Exception exc)
                        {
                            MessageBox.Show(string.Format("Ошибка при сохранении файла " + file + "\n{0}", exc), "Внимание",
                                MessageBoxButtons.OK);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Overwriting the current file keeps the same buffer-then-write order, with
                    // every step inside the try so any error only produces a message.
                    try
                    {
                        MemoryStream mem = new MemoryStream();
                        XmlTextWriter xmlWriter = new XmlTextWriter(mem, Encoding.UTF8);
                        xmlWriter.Formatting = Formatting.Indented;
                        form.SaveAndValidate();
                        mainCSRObject.Serialize(xmlWriter);
                        xmlWriter.Flush();
                        FileStream fs = new FileStream(EditFileName, FileMode.Create);
                        mem.Position = 0;
                        mem.WriteTo(fs);
                        fs.Close();
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(string.Format("Ошибка при сохранении файла " + EditFileName + "\n{0}", exc), "Внимание",
                            MessageBoxButtons.OK);
                    }

                }
            }
            return true;
        }


        /// <summary>
        /// Загрузка формы из XML-файла выгружаемых данных
        /// </summary>
        /// <param name="form">Форма</param>
        /// <param name="csrObj">Структура формы</param>
        /// <param name="fileName">Путь к XML-файлу</param>
        /// <param name="FIASURL">Адрес сервиса ФИАС</param>
        /// <param name="csr"> true - открыли обычн П/Г; false - открыли П/Г ППДГР </param>
        public static void testReadFormFromXML(ref VxEditForm form, ref CSRObjectGVxod csrObj, string fileName, string FIASURL, bool csr)
        {
            // Imports an external XML file into a new data object and shows the matching form. The
            // file is read as Windows-1251 text, the object gets fixed starting values and the
            // current time, and SelectForm16.Sel fills it using the FIAS processor built from
            // FIASURL, collecting problems in err. The form is built even when err is not empty,
            // and the errors are shown afterwards with the file name in the caption.
            string xFile = System.IO.File.ReadAllText(fileName, Encoding.GetEncoding(1251));
            string err = "";

            csrObj = new CSRObjectGVxod();

            // csr true leaves PrzPPDGR false, which later makes TestShowForm keep the document and
            // comment tabs visible.
            csrObj.PrzPPDGR = !csr;
            csrObj.DtVx.Value = DateTime.Now;
            csrObj.VidReestr.Value = 2;
            csrObj.NewForm.Value = 4;

            //добываем справочник фиас
            InputServiceDummy dummyFias = new InputServiceDummy(FIASURL);
            IFiasProcessor2 dd = dummyFias.GetFiasProcessor();

            // Sel receives the raw text and writes into csrObj and err by ref; the form type
            // chosen next depends on the IdVidReg it sets.
            Ixrivo.Lorrara.Csr.VxConvXMLFormat16.SelectForm16.Sel(xFile, ref csrObj, ref err, dd);

            //Создаем форму
            TestShowForm(ref form, csrObj);
            if (err != "")
            {
                System.Windows.Forms.MessageBox.Show(err, "Ошибка " + fileName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        //Создаем форму в зависимости от типа формы
        static void TestShowForm(ref VxEditForm form, CSRObjectGVxod csrObj)
        {
            // The old form is detached and disposed only when it is placed in a container.
            if (form != null && form.Parent != null)
            {
                form.Parent.Controls.Remove(form);
                form.Dispose();
            }
            // Besides the forms createForm knows, this switch builds the M70001, M70010, M80001
            // and M80010 forms and the two LikvidationSpecialOrder variants, whose constructor
            // argument is true only for likvMU. A name with no case, such as "Р438", "Р470" or
            // WhatForm's not-recognised text, leaves form null.
            switch (WhatForm(csrObj.IdVidReg.Value))
            {
                case "Р11001":
                    form = new R11001();
                    break;
                case "Р12003":
                    form = new R12003();
                    break;
                case "Р12016":
                    form = new R12016();
                    break;
                case "Р15016":
                    form = new R15001();
                    break;
                case "Р13014":
                    form = new R13014();
                    break;
                case "Р17001":
                    form = new R17001();
                    break;
                case "Р18003":
                    form = new R18003();
                    break;
                case "Р18004":
                    form = new R18004();
                    break;
                case "Р18002":
                    form = new R18002_22();
                    break;
                case "Р21001":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R21001();
                    break;
                case "Р24001":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R24001();
                    break;
                case "Р26001":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R26001();
                    break;
                case "Р24002":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R24002();
                    break;
                case "Р26002":
                    form = new Ixrivo.Lorrara.Csr.VxEditFormsIP16.R26002();
                    break;
                case "Р38001":
                    form = new R38001();
                    break;
                case "Р34001":
                    form = new R34001();
                    break;
                case "Р34002":
                    form = new R34002();
                    break;
                case "Р19001":
                    form = new R19001();
                    break;
                case "Р19002":
                    form = new R19002();
                    break;
                case "M70001":
                    form = new Ixrivo.Lorrara.Rmo.VxEditForms.M70001();
                    break;
                case "M70010":
                    form = new Ixrivo.Lorrara.Rmo.VxEditForms.M70010();
                    break;
                case "M80001":
                    form = new Ixrivo.Lorrara.Rmo.VxEditForms.M80001();
                    break;
                case "M80010":
                    form = new Ixrivo.Lorrara.Rmo.VxEditForms.M80010();
                    break;
                case "likvCB":
                    form = new LikvidationSpecialOrder(false);
                    break;
                case "likvMU":
                    form = new LikvidationSpecialOrder(true);
                    break;
                default:
                    form = null;
                    break;
            }
            if (form != null)
            {
                // Only a built form is docked to fill its parent, ready for the caller to add it
                // to a container.
                form.Dock = DockStyle.Fill;
            }
            // Tabs are hidden only for a non-zero type code on an object with PrzPPDGR set, that
            // is when the import ran with csr false.
            if (csrObj.IdVidReg.Value != 0 && form != null)
                if (csrObj.PrzPPDGR)
                    formAction.DeleteWrongTabs(ref form);

        }


        /// <summary>
        /// Формирование xml файла заявления
        /// </summary>
        /// <param name="form"></param>
        /// <param name="mainCSRObject"></param>
        public static string uploadForm(VxEditForm form, CSRObjectGVxod mainCSRObject, string versProg, bool NoFileMessage = true)
        {
            // Builds the XML export for the current form and returns it as text, or an empty
            // string when the output folder is missing, the form has no exporter, or UploadAnyForm
            // rejects it. Each supported form name picks an exporter class and the file name of
            // its XSD schema, and UploadAnyForm does the shared work. NoFileMessage true means an
            // upload that saves an .xml file, false means printing. versProg is stored first, so
            // even a call that fails early updates VersProg.
            VersProg = versProg;

            string res = "";

            // Out_path must name an existing directory; otherwise the user is told to set it and
            // nothing is exported.
            if (!Directory.Exists(Properties.Settings.Default.Out_path))
            {
                MessageBox.Show("Укажите каталог для выгружаемых файлов");
                return res;
            }

            if (Properties.Settings.Default.Out_path.Trim() == "")
            {
                MessageBox.Show("Настройте путь к каталогу выгружаемых файлов", "Ошибка");
                FrmSettings f = new FrmSettings();
                return res;
            }

            IxmlF xmlF;
            string xsdName;
            //Выбор типа формы
            switch (WhatForm(mainCSRObject.IdVidReg.Value))
            {
                case "Р11001":
                    xmlF = new Export11001.Файл();
                    xsdName = "RO_R11001_1_700_01_05_03_02.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R11001", ref xmlF);
                    break;
                case "Р13014":
                    xmlF = new Export13014_502.Файл();
                    xsdName = "RO_R13014_1_731_01_05_02_03.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R13014", ref xmlF);
                    break;
                case "Р21001":
                    xmlF = new Export21001_503.Файл();
                    xsdName = "RO_R21001_1_713_01_05_03_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R21001", ref xmlF);
                    break;
                case "Р24001":
                    xmlF = new Export24001_503.Файл();
                    xsdName = "RO_R24001_1_715_01_05_03_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R24001", ref xmlF);
                    break;
                case "Р24002":
                    xmlF = new Export24002.Файл();
                    xsdName = "RO_R24002_1_716_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R24002", ref xmlF);
                    break;
                case "Р26001":
                    xmlF = new Export26001_503.Файл();
                    xsdName = "RO_R26001_1_717_01_05_03_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R26001", ref xmlF);
                    break;
                case "Р26002":
                    xmlF = new Export26002.Файл();
                    xsdName = "RO_R26002_1_718_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R26002", ref xmlF);
                    break;
                case "Р15016":
                    xmlF = new Export15016.Файл();
                    xsdName = "RO_R15016_1_709_01_05_01_02.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R15016", ref xmlF);
                    break;
                case "Р18003":
                    xmlF = new Export18003.Файл();
                    xsdName = "RO_R18003_1_732_01_05_01_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R18003", ref xmlF);
                    break;
                case "Р18004":
                    xmlF = new Export18004.Файл();
                    xsdName = "RO_R18004_1_733_01_05_01_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R18004", ref xmlF);
                    break;
                case "Р18002":
                    xmlF = new Export18002_502.Файл();
                    xsdName = "RO_R18002_1_728_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R18002", ref xmlF);
                    break;
                case "Р16002":
                    xmlF = new Export16002.Файл();
                    xsdName = "RO_R16002_1_711_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R16002", ref xmlF);
                    break;
                case "Р12016":
                    xmlF = new Export12016.Файл();
                    xsdName = "RO_R12016_1_722_01_05_01_02.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R12016", ref xmlF);
                    break;
                case "Р12003":
                    xmlF = new Export12003.Файл();
                    xsdName = "RO_R12003_1_707_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R12003", ref xmlF);
                    break;
                case "Р34001":
                    xmlF = new Export34001.Файл();
                    xsdName = "RO_R34001_1_724_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R34001", ref xmlF);
                    break;
                case "Р34002":
                    xmlF = new Export34002.Файл();
                    xsdName = "RO_R34002_1_727_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R34002", ref xmlF);
                    break;
                case "Р38001":
                    xmlF = new Export38001.Файл();
                    xsdName = "RO_R38001_1_726_01_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R38001", ref xmlF);
                    break;
                case "Р19001":
                    xmlF = new Export19001_502.Файл();
                    xsdName = "RO_R19001_1_734_00_05_02_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R19001", ref xmlF);
                    break;
                case "Р19002":
                    xmlF = new Export19002.Файл();
                    xsdName = "RO_R19002_1_740_00_05_01_01.xsd";
                    res = UploadAnyForm(form, mainCSRObject, NoFileMessage, xsdName, "R19002", ref xmlF);
                    break;
                // Forms with no case here, such as the M forms and the liquidation forms, can be
                // neither exported nor printed; the user sees a message and gets an empty string.
                default:
                    MessageBox.Show("Печать и выгрузка данной формы временно отключены");
                    return res;
            }

            return res;
        }

        /// <summary>
        /// Shared export steps: validate the form, fill the exporter from the data object,
        /// serialize it in Windows-1251, check it against the XSD under Spr_path\XSD, confirm
        /// warnings, then write the file for an upload only. Any failure returns an empty string
        /// after a message; fill and schema failures also write PPDGR_Errors.log in Out_path with
        /// the error list and the XML produced so far.
        /// </summary>
        static string UploadAnyForm(VxEditForm form, CSRObjectGVxod mainCSRObject, bool noFileMessage, string xsdName, string formName, ref IxmlF xmlF)
        {
            string res = "";
            string errList = "";
            string xFile;
            // scode is "0000" from padding an empty string; for formName R11001 the name becomes
            // RO_R11001_0000_0000_0000000000000_ followed by today's yyyyMMdd, an underscore and a
            // new GUID, so repeated exports on one day still get distinct names.
            string scode = "".PadLeft(4, '0');
            string monc = System.DateTime.Now.ToString("yyyyMMdd");
            string guid = System.Guid.NewGuid().ToString();
            string schemaDate = xsdName; //Схема, с которой выгружается заявление
            string fileName = formName + "_0000_" + scode + "_0000000000000_" + monc + "_" + guid;
            fileName = "RO_" + fileName;
            // Form validation comes first: Fail or Error stops before any XML is built, while
            // Warning is kept and only asked about once the XML has passed the schema check.
            ValidateRes validateResult = form.Control.Control.Validate();
            if (validateResult == ValidateRes.Fail || validateResult == ValidateRes.Error) { showErrMes(noFileMessage); return ""; }
            // Fill reads VersProg, so uploadForm must have set it; problems are written into
            // errList, and any text there counts as failure.
            xmlF.Fill(fileName, VersProg, ref mainCSRObject, ref errList);
            if (errList != "") //Если ошибки при заполнении
            {
                showErrMes(noFileMessage);
                // StreamWriter with a path overwrites, so the log holds only the latest failure:
                // the error list followed by the partly filled export serialized in 1251.
                StreamWriter errWrite = new StreamWriter(Path.Combine(Properties.Settings.Default.Out_path, "PPDGR_Errors.log"));
                errWrite.Write("Список ошибок: " + errList);
                errWrite.Write(Serializer.Serialize<IxmlF>(xmlF, Encoding.GetEncoding(1251)));
                errWrite.Close();
                MessageBox.Show("Если не получается самостоятельно устранить ошибки заполнения формы и/или хотите помочь улучшить ПО, перешлите файл " + Properties.Settings.Default.Out_path + "\\PPDGR_Errors.log разработчикам");
                return "";
            }
            xFile = Serializer.Serialize<IxmlF>(xmlF, Encoding.GetEncoding(1251));
            // The check runs on the 1251 bytes, the same encoding the file is written in; on
            // failure errList holds the schema errors rather than fill errors.
            if (!xmlFunctions.CheckXmlFile(new MemoryStream(Encoding.GetEncoding(1251).GetBytes(xFile)), Path.Combine(Properties.Settings.Default.Spr_path, "XSD\\" + schemaDate), out errList))
            {
                StreamWriter errWrite = new StreamWriter(Path.Combine(Properties.Settings.Default.Out_path, "PPDGR_Errors.log"));
                errWrite.Write("Список ошибок: " + errList);
                errWrite.Write(xFile);
                errWrite.Close();
                MessageBox.Show("Печать и выгрузка невозможны. Найдите файл " + Properties.Settings.Default.Out_path + "\\PPDGR_Errors.log и перешлите его разработчикам");
                return "";
            }
            // With warnings the user must answer Yes to go on; No returns an empty string and
            // writes nothing.
            if (validateResult == ValidateRes.Warning && showErrMes2(noFileMessage) != DialogResult.Yes) { return ""; }
            // Only an upload writes fileName.xml into Out_path and names it in a message; printing
            // just gets the XML text back.
            if (noFileMessage)
            {
                File.WriteAllText(Path.Combine(Properties.Settings.Default.Out_path, fileName + ".xml"), xFile, System.Text.Encoding.GetEncoding(1251));
                MessageBox.Show("Сформирован файл " + Path.Combine(Properties.Settings.Default.Out_path, fileName + ".xml"));
            }
            return xFile;
        }

        /// <summary>
        /// isUpload picks the wording: false reports that printing is impossible, true that the
        /// file was not created.
        /// </summary>
        private static void showErrMes(bool isUpload)
        {
            if (!isUpload)
            {
                MessageBox.Show("В заполнении формы обнаружены ошибки. Печать невозможна");
            }
            else
            {
                MessageBox.Show("В заполнении формы обнаружены ошибки. Файл не сформирован");
            }
        }

        /// <summary>
        /// Asks whether to go on despite warnings, worded for printing when isUpload is false and
        /// for upload when true; UploadAnyForm goes on only on Yes.
        /// </summary>
        private static DialogResult showErrMes2(bool isUpload)
        {
            DialogResult res;
            if (!isUpload)
            {
                res = MessageBox.Show("Вы уверены, что хотите распечатать заявление, при наличии замечаний предупредительного характера? ", "ВНИМАНИЕ!", MessageBoxButtons.YesNo);
            }
            else
            {
                res = MessageBox.Show("Вы уверены, что хотите выгрузить заявление, при наличии замечаний предупредительного характера? ", "ВНИМАНИЕ!", MessageBoxButtons.YesNo);
            }
            return res;
        }

        /// <summary>
        /// Для определения формы по ее коду из справочника
        /// </summary>
        /// <param name="frm">Код формы из справочника</param>
        /// <returns>Имя формы</returns>
        public static string WhatForm(int frm)
        {
            // Several type codes share one form name, e.g. 113021 and 143201 both give "Р12016".
            // "Р438" and "Р470" have no case in any switch in this class, so they end like an
            // unknown code, and any code not listed returns the not-recognised text, which every
            // caller's switch sends to its default branch.
            switch (frm)
            {
                case 100001:
                    return "Р11001";
                case 100048:
                case 113011:
                case 113021:
                case 113031:
                case 113041:
                case 113121:
                case 113131:
                case 113141:
                case 113201:
                case 122021:
                case 122031:
                case 122121:
                case 122131:
                case 143011:
                case 143021:
                case 143031:
                case 143041:
                case 143121:
                case 143131:
                case 143141:
                case 143201: return "Р12016";
                case 123011:
                case 123021:
                case 123031:
                case 123041:
                case 123051:
                case 123052:
                case 123101:
                case 123102:
                case 124011:
                case 124031: return "Р12003";
                case 121011:
                case 121021:
                case 121071:
                case 121081:
                case 122011:
                case 122040: return "Р13014";
                case 100010:
                case 141011:
                case 141052:
                case 141062:
                case 141231:
                case 141241:
                case 141251:
                case 142011: return "Р15016";
                case 100063:
                case 100066:
                case 100067:
                case 144032:
                case 144051:
                case 144081:
                case 144091: return "Р16002";
                case 100006: return "Р17001";
                case 111041:
                case 112021:
                case 112031:
                case 125011:
                case 141501:
                case 145001: return "Р18002";
                case 111061: return "Р18003";
                case 111071: return "Р18004";
                case 141461: return "Р19001";
                case 141471: return "Р19002";
                case 2100111: return "Р21001";
                case 2200011:
                case 2200021: return "Р24001";
                case 2200012:
                case 2200022:
                case 2200032: return "Р24002";
                case 2300011: return "Р26001";
                case 2300012: return "Р26002";
                case 170221: return "Р34001";
                case 99906: return "Р34002";
                case 99903: return "Р38001";
                case 731001: return "M70001";
                case 732001: return "M70010";
                case 841001: return "M80001";
                case 842001: return "M80010";
                case 124041:
                case 124051: return "Р438";
                case 124061:
                case 124071:
                case 124081:
                case 143211: return "Р470";
                case 101019: return "likvCB";
                case 170101:
                case 170111:
                case 170121:
                case 170131:
                case 170141:
                case 170151:
                case 170251:
                case 170261:
                case 200062:
                case 201063:
                case 211063: return "likvMU";
                default: return "Форма не распознана";
            }
        }

        #region GetNewDocName, GetWorkPath

        /// <summary>
        /// Proposes a new .dg2 name under path with the base name Документ; each overload trims its
        /// arguments and fills in the next default.
        /// </summary>
        public static string GetNewDocName(string path)
        {
            return GetNewDocName(path.Trim(), "Документ");
        }

        public static string GetNewDocName(string path, string name)
        {
            return GetNewDocName(path.Trim(), name.Trim(), "dg2");
        }

        /// <summary>
        /// Appends a backslash to path and a leading dot to ext when missing, then counts from 1
        /// and returns the first path + name + number + ext that does not exist. Example: path
        /// C:\Work, name Документ, ext dg2, with Документ1.dg2 present and Документ2.dg2 absent,
        /// returns C:\Work\Документ2.dg2. The name is only proposed; no file is created.
        /// </summary>
        public static string GetNewDocName(string path, string name, string ext)
        {
            path = path.Trim();
            path = path.EndsWith(@"\") ? path : path + @"\";
            name = name.Trim();
            ext = ext.Trim();
            ext = ext.StartsWith(".") ? ext : @"." + ext;

            for (long i = 1; i <= long.MaxValue; i++)
            {
                string fileName = path + name + i.ToString().Trim() + ext;
                if (!File.Exists(fileName)) return fileName;
            }

            throw new FileNotFoundException();
        }
        #endregion

    }
}
