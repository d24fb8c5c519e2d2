/*
 * Routes an audio controller's lifecycle, update and event calls to its logic counterpart. Each
 * entry point gets the core from AudioControllerCore.GetAudioControllerCore, which builds one
 * instance per controller type and reuses it. The call then forwards the controller and its
 * arguments unchanged. When no core exists, the call logs the controller type and an error and
 * returns, so the controller runs with no logic attached.
 */
namespace Miraren.Audio;

public static class AudioControllerManager
{
    public static void OnInitialized(AudioController audioCtrl)
    {
        // A failed lookup is not cached, so each later call for the same type searches again and
        // logs again.
        AudioControllerCore ctrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
        if (ctrlCore == null)
        {
            SkyDebug.Log("[AudioControllerManager].OnInitialized Failed to find audioController: " + audioCtrl?.GetType());
            SkyDebug.LogError("[AudioControllerManager].OnInitialized", "failed to find controller");
            return;
        }
        
        ctrlCore.OnInitialized(audioCtrl);
    }

	public static void OnUnload(AudioController audioCtrl)
	{
		AudioControllerCore ctrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
		if (ctrlCore == null)
		{
			SkyDebug.Log("[AudioControllerManager].OnUnload Failed to find audioController: " + audioCtrl?.GetType());
			SkyDebug.LogError("[AudioSubControllerManager].OnUnload failed to find controller");
			return;
		}
		
		ctrlCore.OnUnload(audioCtrl);
	}
	
	/// <summary>
	/// This differs from OnUpdate only in how often it is called; both forward deltaTime unchanged.
	/// </summary>
	public static void OnUpdateFourFPS(AudioController audioCtrl, float deltaTime)
	{
		AudioControllerCore ctrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
		if (ctrlCore == null)
		{
			SkyDebug.Log("[AudioControllerManager].OnUpdateFourFPS Failed to find audioController: " + audioCtrl?.GetType());
			SkyDebug.LogError("[AudioSubControllerManager].OnUpdateFourFPS failed to find controller");
			return;
		}

		ctrlCore.OnUpdateFourFPS(audioCtrl, deltaTime);
	}

	public static void OnUpdate(AudioController audioCtrl, float deltaTime)
	{
		AudioControllerCore ctrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
		if (ctrlCore == null)
		{
			SkyDebug.Log("[AudioControllerManager].OnUpdate Failed to find audioController: " + audioCtrl?.GetType());
			SkyDebug.LogError("[AudioSubControllerManager].OnUpdate failed to find controller");
			return;
		}

		ctrlCore.OnUpdate(audioCtrl, deltaTime);
	}
	
	public static void ReceiveEvent(AudioController audioCtrl, string eventName)
	{
		AudioControllerCore ctrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
		if (ctrlCore == null)
		{
			SkyDebug.Log("[AudioControllerManager].ReceiveEvent Failed to find audioController: " + audioCtrl?.GetType());
			SkyDebug.LogError("[AudioSubControllerManager].ReceiveEvent failed to find controller");
			return;
		}

		ctrlCore.ReceiveEvent(audioCtrl, eventName);
	}
}
