using System;
using System.Security.Cryptography;

namespace Wellarix.BrilaTra.Common
{
    /// <summary>
    /// Direct(ビジネスチャット) API 連携
    /// </summary>
    public static class DirectApiManager
    {
        /// <summary>
        /// 認可要求の state / nonce に使う推測できないトークンを生成します。
        /// </summary>
        /// <returns>URL で使える英数字のトークン</returns>
        public static string GenerateDirectAuthorizationToken()
        {
            byte[] bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToString(bytes).Replace("-", string.Empty).ToLowerInvariant();
        }
    }
}
