/*
 * Exception type for Google authorization failures, deriving from SystemException with three
 * standard constructors.
 */
using System;

namespace Wellarix.BrilaTra.Common.Google
{
  public class GoogleAuthorizeException : SystemException
  {
    public GoogleAuthorizeException() : base() { }
    public GoogleAuthorizeException(string message) : base(message) { }
    public GoogleAuthorizeException(string message, System.Exception innerException) : base(message, innerException) { }
  }
}
