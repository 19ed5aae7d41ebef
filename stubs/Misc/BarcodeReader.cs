// Stand-in for ZXing's platform BarcodeReader: ZXing.Net's generic reader, which does the decoding.
namespace ZXing
{
    public class BarcodeReader : BarcodeReaderGeneric { }
}
