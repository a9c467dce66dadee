// Stand-in for MessagingToolkit.QRCode's QRCodeEncoder: QRCoder builds the symbol and draws it.
using System;
using System.Drawing;
using QRCoder;

namespace MessagingToolkit.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { BYTE }

        public enum ERROR_CORRECTION { M }

        public ENCODE_MODE QRCodeEncodeMode { get; set; } = ENCODE_MODE.BYTE;

        /// <summary>Pixels per module.</summary>
        public int QRCodeScale { get; set; } = 4;

        /// <summary>1 to 40; 0 picks the smallest version that holds the text.</summary>
        public int QRCodeVersion { get; set; } = 0;

        public ERROR_CORRECTION QRCodeErrorCorrect { get; set; } = ERROR_CORRECTION.M;

        /// <summary>
        /// Returns the symbol in black on white, QRCodeScale pixels per module, with QRCoder's
        /// four-module quiet zone around it. QRCoder picks the data mode; text with lower-case
        /// letters or symbols, as the app passes, goes in byte mode.
        /// </summary>
        public Bitmap Encode(string text)
        {
            // ERROR_CORRECTION names match QRCoder's ECCLevel names.
            var ecc = (QRCodeGenerator.ECCLevel)Enum.Parse(typeof(QRCodeGenerator.ECCLevel), QRCodeErrorCorrect.ToString());
            int version = QRCodeVersion > 0 ? QRCodeVersion : -1;
            using (var generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, ecc, false, false, QRCodeGenerator.EciMode.Default, version))
            using (var code = new QRCoder.QRCode(data))
            {
                return code.GetGraphic(QRCodeScale);
            }
        }
    }
}
