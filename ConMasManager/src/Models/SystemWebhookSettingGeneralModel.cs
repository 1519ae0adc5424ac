/*
 * Backs a webhook settings form: it holds the entered webhook fields, builds the option lists the
 * form offers, checks the entries during model validation, and produces a trimmed copy of the
 * request details for storing. The constructor leaves the five select lists empty, so a caller
 * fills them from the Create methods. Validate and GetGeneralRequestItemForSave apply matching
 * rules. Key/value rows with both parts empty pass validation and are dropped on save, and only
 * the credential and body fields that fit the chosen authentication and body types are kept. Both
 * methods read GeneralRequestItem and its Params, Headers, Authentication and Body without null
 * checks, so these must be set first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Wellarix.BrilaTra.Common;
using _brilatra = Wellarix.BrilaTra.Properties.IRResources;
using Newtonsoft.Json;
using Wellarix.BrilaTra;
using System.Web.Security;
using static System.Net.Mime.MediaTypeNames;

namespace ConMasManager.Models
{
    /// <summary>
    /// Implementing IValidatableObject lets MVC model validation call Validate and attach each
    /// result to the member names it carries.
    /// </summary>
    [Serializable]
    public class SystemWebhookSettingGeneralModel : SystemModel, IValidatableObject
    {
        public int WebhookId { get; set; }
        public string WebhookTo { get; set; }

        [Display(ResourceType = typeof(_brilatra.IRResource), Name = "WebhookSettingName")]
        public string WebhookName { get; set; }

        [Display(ResourceType = typeof(_brilatra.IRResource), Name = "WebhookUrl")]
        public string Endpoint { get; set; }

        [Display(ResourceType = typeof(_brilatra.IRResource), Name = "WebhookRequest")]
        public string HttpMethod { get; set; }

        /// <summary>
        /// Holds the request details as entered. Validate and GetGeneralRequestItemForSave
        /// dereference it and its Params, Headers, Authentication and Body directly. They also read
        /// Body.Items when a form body type is chosen.
        /// </summary>
        public WebhookGeneralRequestItem GeneralRequestItem { get; set; }

        /// <summary>
        /// Expected to be one of the values 0 to 5 offered by CreateRetryCountList, though nothing
        /// in this class enforces that range.
        /// </summary>
        public int RetryCount { get; set; }


        public SelectListEx WebhookToSelectList { get; set; }

        public SelectListEx HttpMethodSelectList { get; set; }

        public SelectListEx AuthenticationTypeSelectList { get; set; }

        public SelectListEx BodyTypeSelectList { get; set; }

        public SelectListEx RetryCountList { get; set; }

        /// <summary>
        /// Starts each list empty rather than null, so the properties are usable even before a
        /// caller fills them from the Create methods.
        /// </summary>
        public SystemWebhookSettingGeneralModel()
        {
            WebhookToSelectList = new SelectListEx(new List<SelectListExItem>());
            HttpMethodSelectList = new SelectListEx(new List<SelectListExItem>());
            AuthenticationTypeSelectList = new SelectListEx(new List<SelectListExItem>());
            BodyTypeSelectList = new SelectListEx(new List<SelectListExItem>());
            RetryCountList = new SelectListEx(new List<SelectListExItem>());
        }

        /// <summary>
        /// Each Value is the enum name and each Text is the localized label, with General always
        /// first. With isGeneralOnly true the list has one item. Otherwise it has four: General,
        /// Workflow, Nocoder, Other.
        /// </summary>
        public List<SelectListExItem> CreateWebhookToSelectList(bool isGeneralOnly = false)
        {
            var result = new List<SelectListExItem>();

            result.Add(new SelectListExItem() { Value = WebhookType.General.ToString(), Text = _brilatra.IRResource.General });
            if (!isGeneralOnly)
            {
                result.Add(new SelectListExItem() { Value = WebhookType.Workflow.ToString(), Text = _brilatra.IRResource.Workflow });
                result.Add(new SelectListExItem() { Value = WebhookType.Nocoder.ToString(), Text = _brilatra.IRResource.Nocoder });
                result.Add(new SelectListExItem() { Value = WebhookType.Other.ToString(), Text = _brilatra.IRResource.Other });
            }
            return result;
        }

        /// <summary>
        /// Value and Text are both the enum names, so the form shows POST, GET, PUT and PATCH in
        /// that order, with POST first.
        /// </summary>
        public List<SelectListExItem> CreateRequestSelectList()
        {
            var result = new List<SelectListExItem>();
            result.Add(new SelectListExItem() { Value = RequestType.POST.ToString(), Text = RequestType.POST.ToString() });
            result.Add(new SelectListExItem() { Value = RequestType.GET.ToString(), Text = RequestType.GET.ToString() });
            result.Add(new SelectListExItem() { Value = RequestType.PUT.ToString(), Text = RequestType.PUT.ToString() });
            result.Add(new SelectListExItem() { Value = RequestType.PATCH.ToString(), Text = RequestType.PATCH.ToString() });

            return result;
        }

        /// <summary>
        /// The loop bound is inclusive, giving six items with values "0" through "5".
        /// </summary>
        public List<SelectListExItem> CreateRetryCountList()
        {
            var result = new List<SelectListExItem>();
            for (int i = 0; i <= 5; i++)
            {
                result.Add(new SelectListExItem { Value = i.ToString(), Text = i.ToString() });
            }

            return result;
        }

        /// <summary>
        /// Offers three options. Their Values are the same enum-name strings that Validate and
        /// GetGeneralRequestItemForSave compare Authentication.Type against.
        /// </summary>
        public List<SelectListExItem> CreateAuthenticationTypeSelectList()
        {
            return new List<SelectListExItem>()
            {
                new SelectListExItem() { Value = AuthenticationType.None.ToString(), Text =  _brilatra.IRResource.None},
                new SelectListExItem() { Value = AuthenticationType.BasicAuth.ToString(), Text =  _brilatra.IRResource.BasicAuthentication},
                new SelectListExItem() { Value = AuthenticationType.BearerToken.ToString(), Text =  _brilatra.IRResource.BearerAuthentication},
            };
        }

        /// <summary>
        /// The Texts are fixed lowercase labels rather than resources. The Values are the enum
        /// names that Body.Type is compared against elsewhere.
        /// </summary>
        public List<SelectListExItem> CreateBodyTypeSelectList()
        {

            return new List<SelectListExItem>()
            {
                new SelectListExItem() { Value = BodyType.None.ToString(), Text =  "none"},
                new SelectListExItem() { Value = BodyType.FormData.ToString(), Text =  "form-data"},
                new SelectListExItem() { Value = BodyType.FormUrlEncoded.ToString(), Text =  "x-www-form-urlencoded"},
                new SelectListExItem() { Value = BodyType.Raw.ToString(), Text =  "raw"},
            };
        }

        /// <summary>
        /// Builds a new item instead of editing GeneralRequestItem, copying only what the chosen
        /// authentication and body types use.
        /// </summary>
        public WebhookGeneralRequestItem GetGeneralRequestItemForSave()
        {
            WebhookGeneralRequestItem result = new WebhookGeneralRequestItem();

            // Drops any row whose key or value is null or empty. For example, the rows ("a","1"),
            // ("",""), ("b","") keep only ("a","1"). Validate already reports the ("b","") row, so
            // on a validated save only fully empty rows disappear here.
            result.Params = GeneralRequestItem.Params.Where(p => !string.IsNullOrEmpty(p.Key) && !string.IsNullOrEmpty(p.Value)).ToList();

            result.Authentication.Type = GeneralRequestItem.Authentication.Type;
            // Types are compared as enum-name strings. A type matching none of the three branches
            // leaves the credentials and AuthorizationHeader as the freshly created item holds
            // them.
            if (result.Authentication.Type == AuthenticationType.None.ToString())
            {
                result.Authentication.Username = null;
                result.Authentication.Password = null;
                result.Authentication.Token = null;
                result.AuthorizationHeader = null;
            }
            else if (result.Authentication.Type == AuthenticationType.BasicAuth.ToString())
            {
                // Basic auth keeps username, password and the header value. It clears the token,
                // so switching from bearer stores no leftover token.
                result.Authentication.Username = GeneralRequestItem.Authentication.Username;
                result.Authentication.Password = GeneralRequestItem.Authentication.Password;
                result.Authentication.Token = null;
                result.AuthorizationHeader = GeneralRequestItem.AuthorizationHeader;
            }
            else if (result.Authentication.Type == AuthenticationType.BearerToken.ToString())
            {
                // Bearer keeps only the token and header value, clearing username and password
                // left from an earlier basic-auth entry.
                result.Authentication.Username = null;
                result.Authentication.Password = null;
                result.Authentication.Token = GeneralRequestItem.Authentication.Token;
                result.AuthorizationHeader = GeneralRequestItem.AuthorizationHeader;
            }

            // Headers are filtered by the same rule as Params: both key and value must be
            // non-empty.
            result.Headers = GeneralRequestItem.Headers.Where(p => !string.IsNullOrEmpty(p.Key) && !string.IsNullOrEmpty(p.Value)).ToList();

            result.Body.Type = GeneralRequestItem.Body.Type;

            // Body fields not used by the chosen type are set to null. An unmatched body type
            // leaves all three as the new item holds them.
            if (result.Body.Type == BodyType.None.ToString())
            {
                result.Body.Items = null;
                result.Body.Raw = null;
                result.Body.RawContentType = null;
            }
            else if (result.Body.Type == BodyType.FormData.ToString()
                || result.Body.Type == BodyType.FormUrlEncoded.ToString())
            {
                // Both form encodings share the key/value rows, filtered like Params. The raw text
                // and its content type are cleared.
                result.Body.Items = GeneralRequestItem.Body.Items.Where(p => !string.IsNullOrEmpty(p.Key) && !string.IsNullOrEmpty(p.Value)).ToList();
                result.Body.Raw = null;
                result.Body.RawContentType = null;
            }
            else if (result.Body.Type == BodyType.Raw.ToString())
            {
                result.Body.Items = null;
                // The raw text and content type are copied as entered. Validate requires the
                // content type but not the text, so an empty raw body can be stored.
                result.Body.Raw = GeneralRequestItem.Body.Raw;
                result.Body.RawContentType = GeneralRequestItem.Body.RawContentType;
            }

            return result;
        }
        /// <summary>
        /// Yields one result per problem, each tied to a member name so the message lands on that
        /// field. Indexed names such as GeneralRequestItem.Params[2].Value follow the row position,
        /// which points the message at that row. Being an iterator, the checks run only as the
        /// results are enumerated.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // When act is "testSend" no check runs and the sequence is empty.
            if (this.act != "testSend")
            {
                // The name is required only when act is null or empty. Any other act except
                // "testSend" still runs every check below.
                if (string.IsNullOrEmpty(this.act))
                {
                    if (string.IsNullOrEmpty(WebhookName))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, _brilatra.IRResource.webhookName), new[] { "WebhookName" });
                    }
                }

                if (string.IsNullOrEmpty(Endpoint))
                {
                    yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Endpoint (URL)"), new[] { "Endpoint" });
                }
          

                // The indexed Select pairs each row with its position for the member name. An
                // error arises only when exactly one of key and value is filled. For example,
                // ("","x") at index 0 yields a Key error on GeneralRequestItem.Params[0].Key, and
                // ("","") yields nothing.
                foreach (var pair in GeneralRequestItem.Params.Select((pair, index) => new { pair, index }))
                {
                    if (string.IsNullOrEmpty(pair.pair.Key) && !string.IsNullOrEmpty(pair.pair.Value))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Key"), new[] { $"GeneralRequestItem.Params[{pair.index}].Key" });
                    }

                    if (!string.IsNullOrEmpty(pair.pair.Key) && string.IsNullOrEmpty(pair.pair.Value))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Value"), new[] { $"GeneralRequestItem.Params[{pair.index}].Value" });
                    }
                }

                // Headers follow the same half-filled-row rule as Params, with their own indexed
                // member names.
                foreach (var pair in GeneralRequestItem.Headers.Select((pair, index) => new { pair, index }))
                {
                    if (string.IsNullOrEmpty(pair.pair.Key) && !string.IsNullOrEmpty(pair.pair.Value))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Key"), new[] { $"GeneralRequestItem.Headers[{pair.index}].Key" });
                    }

                    if (!string.IsNullOrEmpty(pair.pair.Key) && string.IsNullOrEmpty(pair.pair.Value))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Value"), new[] { $"GeneralRequestItem.Headers[{pair.index}].Value" });
                    }
                }

                // Body rows are checked only for the two form types. Body.Items is not read when
                // the body type is none or raw.
                if (GeneralRequestItem.Body.Type == BodyType.FormData.ToString()
                    || GeneralRequestItem.Body.Type == BodyType.FormUrlEncoded.ToString())
                {
                    foreach (var pair in GeneralRequestItem.Body.Items.Select((pair, index) => new { pair, index }))
                    {
                        if (string.IsNullOrEmpty(pair.pair.Key) && !string.IsNullOrEmpty(pair.pair.Value))
                        {
                            yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Key"), new[] { $"GeneralRequestItem.Body.Items[{pair.index}].Key" });
                        }

                        if (!string.IsNullOrEmpty(pair.pair.Key) && string.IsNullOrEmpty(pair.pair.Value))
                        {
                            yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, "Value"), new[] { $"GeneralRequestItem.Body.Items[{pair.index}].Value" });
                        }
                    }
                }

                // Credentials are required according to the type. None, or a type matching neither
                // branch, needs no credential fields.
                if (GeneralRequestItem.Authentication.Type == AuthenticationType.BasicAuth.ToString())
                {
                    if (string.IsNullOrEmpty(GeneralRequestItem.Authentication.Username))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, _brilatra.IRResource.userLabel), new[] { "GeneralRequestItem.Authentication.Username" });
                    }
                    if (string.IsNullOrEmpty(GeneralRequestItem.Authentication.Password))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, _brilatra.IRResource.passwordLabel), new[] { "GeneralRequestItem.Authentication.Password" });
                    }
                }
                else if (GeneralRequestItem.Authentication.Type == AuthenticationType.BearerToken.ToString())
                {
                    if (string.IsNullOrEmpty(GeneralRequestItem.Authentication.Token))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, _brilatra.IRResource.Token), new[] { "GeneralRequestItem.Authentication.Token" });
                    }
                }

                // A raw body must name its content type, while the raw text itself may stay empty.
                if (GeneralRequestItem.Body.Type == BodyType.Raw.ToString())
                {
                    if (string.IsNullOrEmpty(GeneralRequestItem.Body.RawContentType))
                    {
                        yield return new ValidationResult(string.Format(_brilatra.IRResource.MSG_REQUIRED, _brilatra.IRResource.ContentType), new[] { "GeneralRequestItem.Body.RawContentType" });
                    }
                }
            }
        }

    }
}
