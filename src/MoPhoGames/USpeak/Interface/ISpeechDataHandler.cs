namespace MoPhoGames.USpeak.Interface
{
	// Interface for audio output handlers
	public interface ISpeechDataHandler
	{
		/// <summary>
		/// Receives each encoded audio chunk for sending.
		/// </summary>
		void USpeakOnSerializeAudio(byte[] data);
		/// <summary>
		/// Takes the settings as a single int.
		/// </summary>
		void USpeakInitializeSettings(int data);
	}
}
