/*
 * Contract pairing an inspector GUI hook with a ShouldSend boolean query.
 */
using UnityEngine;

namespace MoPhoGames.USpeak.Interface
{
	public interface IUSpeakTalkController
	{
		void OnInspectorGUI();
		
		bool ShouldSend();
	}
}
