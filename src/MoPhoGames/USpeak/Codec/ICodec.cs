/*
 * Contract for turning short arrays into byte arrays through Encode, and back through Decode.
 */
namespace MoPhoGames.USpeak.Codec
{
	public interface ICodec {
		byte[] Encode(short[] data);
		short[] Decode(byte[] data);
	}
}
