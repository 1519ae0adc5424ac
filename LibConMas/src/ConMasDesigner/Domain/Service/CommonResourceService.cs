/*
 * Switches the interface language by changing the culture of the shared CommonResource and
 * notifying bindings that read Res, so localized text refreshes. The static Current instance is
 * the one that bindings and ChangeLanguage share.
 */
using ConMasDesigner.Domain.Helpers;
using ConMasDesigner.Domain.ValueDefinitions;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace ConMasDesigner.Domain.Service
{
    public class CommonResourceService:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName]string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public CommonResource Res { get; } = new CommonResource();
        public static CommonResourceService Current { get; } = new CommonResourceService();

        /// <summary>
        /// UIの表示テキストを変更する
        /// </summary>
        /// <param name="name"></param>
        public void ChangeCulture(string name)
        {
            // An unknown culture name makes GetCultureInfo throw CultureNotFoundException before
            // the culture or any binding changes.
            CommonResource.Culture = CultureInfo.GetCultureInfo(name);
            OnPropertyChanged(nameof(Res));
        }

        /// <summary>
        /// ユーザ選択した言語名に完全一致するContainsKeyを参照し、一致した場合はそのValueを使用する
        /// </summary>
        public static void ChangeLanguage()
        {
            //ユーザ選択言語
            string language = CommonObjects.Language;
            // Lookup is exact and case-sensitive: "english" becomes "en", while "English", a blank
            // value or an unlisted name leaves the language unchanged.
            if (!string.IsNullOrWhiteSpace(language) && CommonValues.LangNameCultureName.ContainsKey(language))
            {
                string definitionname = CommonValues.LangNameCultureName[language];
                Current.ChangeCulture(definitionname);
            }
        }
    }
}
