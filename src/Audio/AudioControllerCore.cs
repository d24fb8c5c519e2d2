using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

namespace Miraren.Audio;

public abstract class AudioControllerCore
{
    static Dictionary<Type, AudioControllerCore> audioCtrlTypeToController = new Dictionary<Type, AudioControllerCore>();

    /// <summary>
    /// A controller type maps to the type "Miraren.Audio.&lt;TypeName&gt;Core", created once and
    /// shared by every controller of that type. Type.GetType with a namespace-qualified name only
    /// searches the calling assembly and the core library. A failed lookup is not cached, so it is
    /// logged again on every call.
    /// </summary>
    public static AudioControllerCore GetAudioControllerCore(AudioController ctrl)
	{
		Type ctrlType = ctrl.GetType();
		if (!audioCtrlTypeToController.ContainsKey(ctrlType))
		{
			string coreTypeName = $"Miraren.Audio.{ctrlType.Name}Core";
			Type coreType = Type.GetType(coreTypeName);
			if (coreType == null)
			{
				SkyDebug.LogError("[AudioControllerCore].GetAudioControllerCore", $"{coreTypeName} must be defined in the logic project");
				return null;
			}

			AudioControllerCore coreCtrl = Activator.CreateInstance(coreType) as AudioControllerCore;
			audioCtrlTypeToController.Add(ctrlType, coreCtrl);
		}
		
		return audioCtrlTypeToController[ctrlType];
	}

	protected AudioControllerCore() { }

	public virtual void OnInitialized(AudioController audioCtrl) { }
	public virtual void OnUnload(AudioController audioCtrl) { }
	
	// Should not run more than 5 times per second from draw loop
	public virtual void OnUpdateFourFPS(AudioController audioCtrl, float deltaTime) { }
	
	// Run from update loop will be called every frame
	public virtual void OnUpdate(AudioController audioCtrl, float deltaTime) { }
	
	// Run when an event occurs
	public virtual void ReceiveEvent(AudioController audioCtrl, string eventName) { }
}
