/*
 * Reads, adds, updates and deletes mail templates stored as XML settings, with one settings file
 * for each mail type. Each public method builds a Mail helper on cm, picks the file for the mail
 * type with GetTypeToData and loads its root element with GetMailSetting. It then works on that
 * element with LINQ to XML, and the writing methods save it back through SaveFile, stamped with
 * the current user id, host name and time. SelectMailTemplate turns template elements into
 * MailTemplate objects, choosing locale-specific text and recipient display names. Insert and
 * update write only the caller's locale text and a filtered, de-duplicated recipient list. The two
 * dropdown builders supply the recipient type choices whose Value is what the address type
 * attribute holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Xml.Linq;
using Wellarix.BrilaTra.Common;
using Wellarix.Standard.Db;
using Wellarix.BrilaTra.Properties.IRResources;

namespace ConMasManager.Models
{
    // 汎用データアクセスリポジトリ
    public partial class SystemRepository
    {


        // メール雛形取得
        public MailTemplateFile SelectMailTemplate(Wellarix.BrilaTra.Common.Mail.Type type, MailBase mailBase, string locale)
        {
            Wellarix.BrilaTra.Common.Mail mail = new Wellarix.BrilaTra.Common.Mail(cm);

            // GetTypeToData picks one of the listed file constants for the given type. The same
            // argument list is repeated in every method of this class, so a given type always
            // reads and writes the same file.
            string file = (string)Wellarix.BrilaTra.Common.Mail.GetTypeToData(
                    type,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_COMPLETE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_CHANGE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_EDIT);

            // The root element must carry a default attribute holding the id of the default
            // template; reading it below throws if it is absent.
            XElement element = mail.GetMailSetting(file);

            MailTemplateFile result = new MailTemplateFile();
            result.type = type;
            result.defaultId = element.Attribute("default").Value;
            result.templates = new List<MailTemplate>();

            MailTemplate template;
            foreach (XElement child in element.Elements("template"))
            {
                template = new MailTemplate();
                template.id = child.Attribute("id").Value;
                // The first name element in document order is the fallback text, and a name whose
                // locale attribute equals the caller's locale overrides it. For example, with
                // names for "ja" and "en", locale "en" gives the en text and locale "fr" gives the
                // first one. Every name element needs a locale attribute, or the lookup below
                // throws.
                template.name = child.Element("name").Value;
                if (child.Elements("name").Where(q => q.Attribute("locale").Value == locale).Count() > 0)
                    template.name = child.Elements("name").Where(q => q.Attribute("locale").Value == locale).First().Value;
                // A template is flagged as default only when its id equals the root's default
                // attribute, so at most one id can match unless ids repeat.
                template.defaultTemp = template.id == result.defaultId ? true : false;
                template.priority = child.Attribute("priority").Value;
                // Subject and body follow the same rule as name: the first element is the fallback
                // and a matching locale replaces it. Each template must have a form element with
                // at least one subject and one body.
                template.subject = child.Element("form").Element("subject").Value;
                if (child.Element("form").Elements("subject").Where(q => q.Attribute("locale").Value == locale).Count() > 0)
                    template.subject = child.Element("form").Elements("subject").Where(q => q.Attribute("locale").Value == locale).First().Value;
                template.body = child.Element("form").Element("body").Value;
                if (child.Element("form").Elements("body").Where(q => q.Attribute("locale").Value == locale).Count() > 0)
                    template.body = child.Element("form").Elements("body").Where(q => q.Attribute("locale").Value == locale).First().Value;
                // Only the type attribute of formQuery is read; insert fills it from the general
                // mail settings.
                template.formQuery = child.Element("formQuery").Attribute("type").Value;
                template.tos = new List<SendAddress>();
                foreach (XElement to in child.Element("send").Element("to").Elements("address"))
                {
                    SendAddress wkAddress = new SendAddress();
                    wkAddress.type = to.Attribute("type").Value;
                    // The display name comes first from a mailBase.sends entry of the same type.
                    // Failing that, it is the address text, except for DefApplyA, DefUpdateA and
                    // TerminalA, where it becomes the dropdown label for the type. That label is
                    // empty when the type is not in the list.
                    if (mailBase.sends.Where(q => q.type == wkAddress.type).Count() > 0)
                        wkAddress.name = mailBase.sends.Where(q => q.type == wkAddress.type).First().name;
                    else
                    {
                        wkAddress.name = to.Value;
                        if (type == Wellarix.BrilaTra.Common.Mail.Type.DefApplyA 
                            || type == Wellarix.BrilaTra.Common.Mail.Type.DefUpdateA
                            || type == Wellarix.BrilaTra.Common.Mail.Type.TerminalA) wkAddress.name = GetSendNameDefApprove(type, wkAddress.type);
                    }
                    
                    // The value is always the raw element text, whatever name was chosen.
                    // Non-direct entries written by insert or update have empty text.
                    wkAddress.value = to.Value;
                    template.tos.Add(wkAddress);
                }

                // cc is optional in the file; when it is absent, template.ccs is not assigned here
                // at all.
                if (child.Element("send").Element("cc") != null)
                {
                    template.ccs = new List<SendAddress>();
                    foreach (XElement cc in child.Element("send").Element("cc").Elements("address"))
                    {
                        SendAddress wkAddress = new SendAddress();
                        wkAddress.type = cc.Attribute("type").Value;
                        if (mailBase.sends.Where(q => q.type == wkAddress.type).Count() > 0)
                            wkAddress.name = mailBase.sends.Where(q => q.type == wkAddress.type).First().name;
                        else
                        {
                            wkAddress.name = cc.Value;
                            if (type == Wellarix.BrilaTra.Common.Mail.Type.DefApplyA 
                                || type == Wellarix.BrilaTra.Common.Mail.Type.DefUpdateA
                                || type == Wellarix.BrilaTra.Common.Mail.Type.TerminalA) wkAddress.name = GetSendNameDefApprove(type, wkAddress.type);
                        }
                        wkAddress.value = cc.Value;
                        template.ccs.Add(wkAddress);
                    }
                }

                // bcc is handled exactly like cc, including leaving template.bccs unassigned when
                // the element is missing.
                if (child.Element("send").Element("bcc") != null)
                {
                    template.bccs = new List<SendAddress>();
                    foreach (XElement bcc in child.Element("send").Element("bcc").Elements("address"))
                    {
                        SendAddress wkAddress = new SendAddress();
                        wkAddress.type = bcc.Attribute("type").Value;
                        if (mailBase.sends.Where(q => q.type == wkAddress.type).Count() > 0)
                            wkAddress.name = mailBase.sends.Where(q => q.type == wkAddress.type).First().name;
                        else
                        {
                            wkAddress.name = bcc.Value;
                            if (type == Wellarix.BrilaTra.Common.Mail.Type.DefApplyA
                                || type == Wellarix.BrilaTra.Common.Mail.Type.DefUpdateA
                                || type == Wellarix.BrilaTra.Common.Mail.Type.TerminalA) wkAddress.name = GetSendNameDefApprove(type, wkAddress.type);
                        }
                        wkAddress.value = bcc.Value;
                        template.bccs.Add(wkAddress);
                    }
                }

                result.templates.Add(template);
            }

            return result;
        }

        // 定義申請(承認)送信先の表示名を取得
        private string GetSendNameDefApprove(Wellarix.BrilaTra.Common.Mail.Type type, string value)
        {
            // Returns the Text of the first dropdown item whose Value equals the stored type, else
            // an empty string. For mail types outside the three handled by GetDefApproveSendList,
            // the list is empty, so the result is always empty.
            string result = string.Empty;
            List<SelectListExItem> wkList = GetDefApproveSendList(type);
            if (wkList.Exists(child => child.Value == value))
                result = wkList.Where(child => child.Value == value).First().Text;

            return result;
        }

        // 定義申請(承認)表示項目ドロップダウンを取得
        public List<SelectListExItem> GetDefApproveSendList(Wellarix.BrilaTra.Common.Mail.Type type)
        {
            // Only DefApplyA, DefUpdateA and TerminalA get entries; every other type gets an empty
            // list.
            List<SelectListExItem> result = new List<SelectListExItem>();

            if (type == Wellarix.BrilaTra.Common.Mail.Type.DefApplyA 
                || type == Wellarix.BrilaTra.Common.Mail.Type.DefUpdateA
                || type == Wellarix.BrilaTra.Common.Mail.Type.TerminalA)
            {
                // The blank first item stands for "not selected". Insert and update skip an
                // address whose type is empty, so choosing it drops the row.
                result.Add(new SelectListExItem() { Text = String.Empty, Value = String.Empty });

                // Values are what the address type attribute stores. "direct" is the one type
                // whose address text is kept; the others are saved with empty text.
                result.Add(new SelectListExItem() { Value = "direct", Text = IRResource.direct });

                result.Add(new SelectListExItem() { Value = "login_user", Text = IRResource.login_user });

                result.Add(new SelectListExItem() { Value = "def_applicant", Text = IRResource.ConMasResource_def_applicant });

                result.Add(new SelectListExItem() { Value = "def_approver", Text = IRResource.ConMasResource_def_approver });

                result.Add(new SelectListExItem() { Value = "def_update_role", Text = IRResource.def_update_role });

                result.Add(new SelectListExItem() { Value = "rep_create_role", Text = IRResource.rep_create_role });
            }

            return result;
        }


        // 端末認証承認表示項目ドロップダウンを取得
        public List<SelectListExItem> GetTerminalApproveSendList()
        {
            // Fixed three-item list, always the same whatever the mail type: blank, direct and
            // applicant.
            List<SelectListExItem> result = new List<SelectListExItem>();

            result.Add(new SelectListExItem() { Text = String.Empty, Value = String.Empty });

            result.Add(new SelectListExItem() { Value = "direct", Text = IRResource.direct });

            result.Add(new SelectListExItem() { Value = "applicant", Text = IRResource.APPlier });

            return result;
        }

        // メール雛形登録
        public string InsertMailTemplate(SystemMailTemplateEditModel model, string locale)
        {
            Wellarix.BrilaTra.Common.Mail mail = new Wellarix.BrilaTra.Common.Mail(cm);

            string file = (string)Wellarix.BrilaTra.Common.Mail.GetTypeToData(
                    model.targetMailType,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_COMPLETE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_CHANGE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_EDIT);

            XElement element = mail.GetMailSetting(file);
            // The general mail settings file is read only for its formQuery children, whose
            // element names become the new template's query type.
            XElement source = mail.GetMailSetting(Wellarix.BrilaTra.Common.Mail.FILE_MAIL);

            // A fresh GUID string is the template id; it is also what the method returns and what
            // update and delete look up later.
            string id = Guid.NewGuid().ToString();

            // Setting default here moves the default away from whichever template held it before.
            // When the flag is off, the existing default is left as it is.
            if (model.mailTemp.defaultTemp)
            {
                element.Attribute("default").Value = id;
            }

            List<XElement> to = new List<XElement>();
            // Rows with an empty type are dropped, as are direct rows with an empty value. For
            // example, {type "direct", value "a@x"} becomes an address element of type direct with
            // text a@x. {type "login_user", value "foo"} becomes a login_user address with empty
            // text. The loop throws if model.mailTemp.tos is null.
            foreach (SendAddress address in model.mailTemp.tos)
            {
                if (String.IsNullOrEmpty(address.type))
                {
                    continue;
                }
                else if (address.type == "direct")
                {
                    if (String.IsNullOrEmpty(address.value))
                    {
                        continue;
                    }
                }

                string value = address.type == "direct" ? address.value : string.Empty;

                to.Add(new XElement("address", value,
                    new XAttribute("type", address.type)));
            }

            List<XElement> cc = new List<XElement>();
            // cc rows use the same filter as to. The list itself must be non-null.
            foreach (SendAddress address in model.mailTemp.ccs)
            {
                if (String.IsNullOrEmpty(address.type))
                {
                    continue;
                }
                else if (address.type == "direct")
                {
                    if (String.IsNullOrEmpty(address.value))
                    {
                        continue;
                    }
                }

                string value = address.type == "direct" ? address.value : string.Empty;

                cc.Add(new XElement("address", value,
                    new XAttribute("type", address.type)));
            }

            List<XElement> bcc = new List<XElement>();
            // bcc rows use the same filter as to. The list itself must be non-null.
            foreach (SendAddress address in model.mailTemp.bccs)
            {
                if (String.IsNullOrEmpty(address.type))
                {
                    continue;
                }
                else if (address.type == "direct")
                {
                    if (String.IsNullOrEmpty(address.value))
                    {
                        continue;
                    }
                }

                string value = address.type == "direct" ? address.value : string.Empty;

                bcc.Add(new XElement("address", value,
                    new XAttribute("type", address.type)));
            }

            string query = string.Empty;
            // DefApplyR and TerminalR take the last child of the general formQuery element, and
            // all other types take the first. The element's local name is what is stored. The
            // general file must have at least one formQuery child, or First or Last throws.
            if (model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.DefApplyR
                || model.targetMailType == Wellarix.BrilaTra.Common.Mail.Type.TerminalR)
            {
                query = source.Element("formQuery").Elements().Last().Name.LocalName;
            }
            else
            {
                query = source.Element("formQuery").Elements().First().Name.LocalName;
            }

            // The new template gets name, subject and body for the caller's locale only; other
            // locales can be added later by update. cc and bcc are always written, even when
            // empty. Distinct with XNode.EqualityComparer drops deep-equal duplicates, so two
            // login_user rows collapse into one address element.
            element.Add(
                new XElement("template", new XAttribute("id", id), new XAttribute("priority", model.mailTemp.priority),
                new XElement("name", model.mailTemp.name, new XAttribute("locale", locale)),
                new XElement("form", new XElement("subject", model.mailTemp.subject, new XAttribute("locale", locale)), new XElement("body", model.mailTemp.body, new XAttribute("locale", locale))),
                new XElement("formQuery", new XAttribute("type", query)),
                new XElement("send",
                    new XElement("to", to.Distinct(XNode.EqualityComparer)),
                    new XElement("cc", cc.Distinct(XNode.EqualityComparer)),
                    new XElement("bcc", bcc.Distinct(XNode.EqualityComparer)))));

            // Saving needs HttpContext.Current, so this method only works inside a web request.
            // The user id is resolved from the logged-in identity name.
            mail.SaveFile(file, element, Common.GetUserID(HttpContext.Current.User.Identity.Name), HttpContext.Current.Request.UserHostName, DateTime.Now);

            return id;
        }


        // メール雛形更新
        public void UpdateMailTemplate(SystemMailTemplateEditModel model, string locale)
        {
            Wellarix.BrilaTra.Common.Mail mail = new Wellarix.BrilaTra.Common.Mail(cm);

            string file = (string)Wellarix.BrilaTra.Common.Mail.GetTypeToData(
                    model.targetMailType,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_COMPLETE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_CHANGE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_EDIT);

            XElement element = mail.GetMailSetting(file);

            // Flag on makes this template the default. Flag off clears the default only if it
            // pointed at this template, leaving it empty. Otherwise another template's default
            // status stays untouched.
            if (model.mailTemp.defaultTemp)
            {
                element.Attribute("default").Value = model.mailTemp.id;
            }
            else
            {
                if (element.Attribute("default").Value == model.mailTemp.id)
                {
                    element.Attribute("default").Value = string.Empty;
                }
            }

            // First throws InvalidOperationException when no template has this id, so nothing is
            // saved in that case. If ids repeat, only the first match is updated.
            XElement template = element.Elements("template").Where(q => q.Attribute("id").Value == model.mailTemp.id).First();

            // formQuery is not touched, so the query type chosen at insert time stays fixed.
            template.Attribute("priority").Value = model.mailTemp.priority;
            // The name, subject and body element for this locale is added when missing. Only that
            // locale's text is replaced; other languages are kept.
            SetLocaleValue(template, "name", locale, model.mailTemp.name);
            SetLocaleValue(template.Element("form"), "subject", locale, model.mailTemp.subject);
            SetLocaleValue(template.Element("form"), "body", locale, model.mailTemp.body);
            // Recipients are replaced wholesale: old address elements are removed and the filtered
            // model list is written back. The to element must exist; a missing cc or bcc is added.
            template.Element("send").Element("to").Elements("address").Remove();
            // The same filter as insert: empty types and empty direct values are dropped, and
            // non-direct entries keep empty text.
            List<XElement> to = new List<XElement>();
            foreach (SendAddress address in model.mailTemp.tos)
            {
                if (String.IsNullOrEmpty(address.type))
                {
                    continue;
                }
                else if (address.type == "direct")
                {
                    if (String.IsNullOrEmpty(address.value))
                    {
                        continue;
                    }
                }

                string value = address.type == "direct" ? address.value : string.Empty;

                to.Add(new XElement("address", value,
                    new XAttribute("type", address.type)));
            }
            // Duplicates are removed before the rows are appended to the now empty to element.
            template.Element("send").Element("to").Add(to.Distinct(XNode.EqualityComparer));

            // Older templates without cc get an empty cc element first, so the removal and add
            // below always have a target.
            if (template.Element("send").Element("cc") == null) template.Element("send").Add(new XElement("cc"));
            template.Element("send").Element("cc").Elements("address").Remove();
            List<XElement> cc = new List<XElement>();
            foreach (SendAddress address in model.mailTemp.ccs)
            {
                if (String.IsNullOrEmpty(address.type))
                {
                    continue;
                }
                else if (address.type == "direct")
                {
                    if (String.IsNullOrEmpty(address.value))
                    {
                        continue;
                    }
                }

                string value = address.type == "direct" ? address.value : string.Empty;

                cc.Add(new XElement("address", value,
                    new XAttribute("type", address.type)));
            }
            // After this, cc holds only the filtered, de-duplicated rows from the model.
            template.Element("send").Element("cc").Add(cc.Distinct(XNode.EqualityComparer));

            // bcc is created when missing, for the same reason as cc.
            if (template.Element("send").Element("bcc") == null) template.Element("send").Add(new XElement("bcc"));
            template.Element("send").Element("bcc").Elements("address").Remove();
            List<XElement> bcc = new List<XElement>();
            foreach (SendAddress address in model.mailTemp.bccs)
            {
                if (String.IsNullOrEmpty(address.type))
                {
                    continue;
                }
                else if (address.type == "direct")
                {
                    if (String.IsNullOrEmpty(address.value))
                    {
                        continue;
                    }
                }

                string value = address.type == "direct" ? address.value : string.Empty;

                bcc.Add(new XElement("address", value,
                    new XAttribute("type", address.type)));
            }
            // After this, bcc holds only the filtered, de-duplicated rows from the model.
            template.Element("send").Element("bcc").Add(bcc.Distinct(XNode.EqualityComparer));

            // The whole root element is rewritten, including any default attribute change made
            // above. As with insert, a live HttpContext is needed.
            mail.SaveFile(file, element, Common.GetUserID(HttpContext.Current.User.Identity.Name), HttpContext.Current.Request.UserHostName, DateTime.Now);
        }

        // ロケール別要素の値を設定
        private void SetLocaleValue(XElement parent, string name, string locale, string value)
        {
            // Only the first child with a matching locale attribute is changed. Every child with
            // this name must carry a locale attribute, or the lookup throws. When none matches, a
            // new localized element is appended after the existing ones, so select still falls
            // back to the first element for other locales.
            XElement target = parent.Elements(name).Where(q => q.Attribute("locale").Value == locale).FirstOrDefault();
            if (target == null)
                parent.Add(new XElement(name, value, new XAttribute("locale", locale)));
            else
                target.Value = value;
        }

        // メール雛形削除
        public void DeleteMailTemplate(Wellarix.BrilaTra.Common.Mail.Type type, string id)
        {
            Wellarix.BrilaTra.Common.Mail mail = new Wellarix.BrilaTra.Common.Mail(cm);

            string file = (string)Wellarix.BrilaTra.Common.Mail.GetTypeToData(
                    type,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_COMPLETE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_CHANGE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_TERMINAL_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPLY,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_REMAND,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_DEF_APPROVE,
                    Wellarix.BrilaTra.Common.Mail.FILE_MAIL_EDIT);

            XElement element = mail.GetMailSetting(file);

            // Every template with this id is removed. If none matches, the file is still saved
            // with no change. The root's default attribute is left alone, so it can still name the
            // deleted id.
            element.Elements("template").Where(q => q.Attribute("id").Value == id).Remove();

            // Saves with the same user, host and time stamping as insert and update.
            mail.SaveFile(file, element, Common.GetUserID(HttpContext.Current.User.Identity.Name), HttpContext.Current.Request.UserHostName, DateTime.Now);
        }
    }
}
