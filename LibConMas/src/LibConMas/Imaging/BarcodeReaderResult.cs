/*
 * Holds a Box and its data string; both are fixed at construction because their setters are
 * private.
 */
namespace LibConMas.Imaging
{
    public class BarcodeReaderResult
    {
        public BarcodeReaderResult(Box box, string data)
        {
            Box = box;
            Data = data;
        }
        public Box Box { get; private set; }
        public string Data { get; private set; }
    }
}
