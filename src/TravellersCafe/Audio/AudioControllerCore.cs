/*
 * Pairs each audio controller type with a logic core found by naming convention and forwards
 * lifecycle calls to it. GetAudioControllerCore builds the name
 * Miraren.TravellersCafe.Audio.<TypeName>Core, creates an instance through reflection the first
 * time and caches it per controller type, so every controller of one runtime type shares one core
 * object. AudioControllerManager is the entry point: each of its methods looks up the core and
 * calls the matching virtual hook, or logs an error and skips the call when there is no core.
 */
using System;
using System.Collections.Generic;
using Miraren;
using DarkTonic.MasterAudio;

namespace Miraren.TravellersCafe.Audio
{
    public abstract class AudioControllerCore 
    {
        /// <summary>
        /// Static cache that lives for the whole process. Entries are never removed. A type whose
        /// lookup fails is not added, so that lookup is repeated, with reflection and logging, on
        /// every call.
        /// </summary>
        private static Dictionary<Type, AudioControllerCore> audioCtrlTypeToController = new Dictionary<Type, AudioControllerCore>();

        public static AudioControllerCore GetAudioControllerCore(AudioController ctrl)
        {
            // ctrl must be non-null. The key is the runtime type, so a subclass gets its own core.
            Type type = ctrl.GetType();
            if (audioCtrlTypeToController.ContainsKey(type) == false)
            {
                // For example, MusicController yields
                // Miraren.TravellersCafe.Audio.MusicControllerCore. Without an assembly qualifier,
                // Type.GetType searches only the calling assembly and the core library.
                string logicCtrlName = "Miraren.TravellersCafe.Audio." + type.Name + "Core";
                Type logicCtrlType = Type.GetType(logicCtrlName);
                if (logicCtrlType == null)
                {
                    SkyDebug.LogError("[AudioControllerCore].GetAudioControllerCore", logicCtrlName + " must be defined in the logic project");
                    return null;
                }

                // Requires a public parameterless constructor. If the type found does not derive
                // from AudioControllerCore, the as-cast gives null, that null is cached, and later
                // calls also return null.
                AudioControllerCore logicCtrl = Activator.CreateInstance(logicCtrlType) as AudioControllerCore;
                audioCtrlTypeToController.Add(type, logicCtrl);
            }

            return audioCtrlTypeToController[type];
        }

        /// <summary>
        /// The hooks default to doing nothing, so a core overrides only the ones it needs.
        /// </summary>
        public virtual void OnInitialized(AudioController audioCtrl) { }
        public virtual void OnUnload(AudioController audioCtrl) { }
        public virtual void OnUpdateFourFPS(AudioController audioCtrl, float deltaTime) { }
        public virtual void OnUpdate(AudioController audioCtrl, float deltaTime) { }
        public virtual void ReceiveEvent(AudioController audioCtrl, string eventName) { }
    }
    
    /// <summary>
    /// Stateless forwarder: each method resolves the core for the given controller and calls the
    /// hook of the same name with the same arguments.
    /// </summary>
    public static class AudioControllerManager
    {
        public static void OnInitialized(AudioController audioCtrl)
        {
            AudioControllerCore audioCtrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
            if (audioCtrlCore == null)
            {
                SkyDebug.Log("[AudioControllerManager].OnInitialized Failed to find audioController: " + audioCtrl?.GetType());
                SkyDebug.LogError("[AudioControllerManager].OnInitialized", "failed to find controller");
                return;
            }

            audioCtrlCore.OnInitialized(audioCtrl);
        }

        public static void OnUnload(AudioController audioCtrl)
        {
            AudioControllerCore audioCtrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
            if (audioCtrlCore == null)
            {
                SkyDebug.Log("[AudioControllerManager].OnUnload Failed to find audioController: " + audioCtrl?.GetType());
                SkyDebug.LogError("[AudioSubControllerManager].OnUnload failed to find controller");
                return;
            }

            audioCtrlCore.OnUnload(audioCtrl);
        }

        public static void OnUpdateFourFPS(AudioController audioCtrl, float deltaTime)
        {
            AudioControllerCore audioCtrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
            if (audioCtrlCore == null)
            {
                SkyDebug.Log("[AudioControllerManager].OnUpdateFourFPS Failed to find audioController: " + audioCtrl?.GetType());
                SkyDebug.LogError("[AudioSubControllerManager].OnUpdateFourFPS failed to find controller");
                return;
            }

            audioCtrlCore.OnUpdateFourFPS(audioCtrl, deltaTime);
        }

        public static void OnUpdate(AudioController audioCtrl, float deltaTime)
        {
            AudioControllerCore audioCtrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
            if (audioCtrlCore == null)
            {
                SkyDebug.Log("[AudioControllerManager].OnUpdate Failed to find audioController: " + audioCtrl?.GetType());
                SkyDebug.LogError("[AudioSubControllerManager].OnUpdate failed to find controller");
                return;
            }

            audioCtrlCore.OnUpdate(audioCtrl, deltaTime);
        }

        public static void ReceiveEvent(AudioController audioCtrl, string eventName)
        {
            AudioControllerCore audioCtrlCore = AudioControllerCore.GetAudioControllerCore(audioCtrl);
            if (audioCtrlCore == null)
            {
                SkyDebug.Log("[AudioControllerManager].ReceiveEvent Failed to find audioController: " + audioCtrl?.GetType());
                SkyDebug.LogError("[AudioSubControllerManager].ReceiveEvent failed to find controller");
                return;
            }

            audioCtrlCore.ReceiveEvent(audioCtrl, eventName);
        }
    }
}
