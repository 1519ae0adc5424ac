/*
 * Numbers the OAuth mail sender kinds from 1, and GOOGLE and MICROSOFT are aliases that share
 * those values.
 */
namespace Wellarix.BrilaTra.Common.MailSend
{
    /// <summary>
    /// OAuth送信共通クラスの種別リスト
    /// </summary>
    public enum OAuthMailSenderType
    {
        OAuthGoogle        = 1,
        OAuthMicrosoft     = 2,
        GOOGLE             = OAuthGoogle,
        MICROSOFT          = OAuthMicrosoft
    }
}
