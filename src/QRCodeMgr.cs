/*
 * Encodes text as a QR code of the given pixel size with ZXing and returns its pixels as a Color32
 * array.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;

public static class QRCodeMgr
{
	static Texture2D m_Tex2D;

	public static Color32[] MakeQRCode(string Text, int Width, int Height)
	{
		BarcodeWriter Encode = new BarcodeWriter();
		Encode.Format = BarcodeFormat.QR_CODE;
		Encode.Options = new QrCodeEncodingOptions();
		Encode.Options.Width = Width;
		Encode.Options.Height = Height;
		return Encode.Write(Text);
	}
}
