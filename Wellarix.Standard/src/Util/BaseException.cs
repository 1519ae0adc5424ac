/*
 * Defines an exception that keeps its message in its own field instead of passing it to
 * System.Exception.
 */
namespace Wellarix.Standard.Util {
    public class BaseException :System.Exception {

        private string _message;

        public BaseException():this(null) 
        { 
        }
        public BaseException(string message) 
            
        {
            _message = message;
        }
        /// <summary>
        /// Returns null, not the base class's default text, when the exception was built without a
        /// message.
        /// </summary>
        public override string Message {
            get {
                return _message;
            }
        }

    }
}
