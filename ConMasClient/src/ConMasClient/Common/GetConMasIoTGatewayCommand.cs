/*
 * Wraps the base GET for one gateway URL and token and turns the HTTP response into a result
 * object. The constructor writes the URL into the shared static BaseCommandURL, so the last
 * command constructed decides where every instance sends. Execute makes the blocking request, then
 * AnalizeResponseMessage reads the content type and the body. A null response yields an empty
 * result; a status other than OK yields a fresh result without the body but still with the mime
 * type and status code.
 */
using System;
using System.Net.Http;
using System.Text;

namespace ConMasClient.Common
{
    public class GetConMasIoTGatewayCommand : ConMasIoTGatewayCommandBase
    {
        public GetConMasIoTGatewayCommand(String urlToOpen, String tokenText)
        {
            BaseCommandURL = urlToOpen;
            TokenText = tokenText;
        }
        public String TokenText { get; private set; }

        public Result.ConMasIoTGatewayResult Execute()
        {
            var response = ExecuteGet(BaseCommandURL, TokenText);
            return AnalizeResponseMessage(response);
        }

        private Result.ConMasIoTGatewayResult AnalizeResponseMessage(HttpResponseMessage response)
        {
            if (response == null)
            {
                return new Result.ConMasIoTGatewayResult();
            }
            //mime
            var content = response.Content;
            String mimeType = "";
            try
            {
                // When the Content-Type header is absent, ContentType is null, and the resulting
                // exception is caught so the mime type stays empty.
                mimeType = content.Headers.ContentType.MediaType;
            }
            catch (System.Exception)
            {
                mimeType = "";
            }
            //content
            var readContent = content.ReadAsByteArrayAsync();
            readContent.Wait();
            byte[] recvContents = readContent.Result;

            Result.ConMasIoTGatewayResult result = new Result.ConMasIoTGatewayResult();
            result.Result = Encoding.UTF8.GetString(recvContents);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
            {
                result = new Result.ConMasIoTGatewayResult();
                //error
            }
            result.MimeType = mimeType;
            result.StatusCode = response.StatusCode;
            return result;
        }
    }
}
