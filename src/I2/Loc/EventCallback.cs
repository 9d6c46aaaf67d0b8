/*
 * Serializable target and method-name pair. During play mode it sends MethodName, with an optional
 * sender, to the target's GameObject, and a missing receiver is ignored.
 */
using System;
using UnityEngine;

namespace I2.Loc {
	[Serializable]
	public class EventCallback {
		public MonoBehaviour Target;
		public string MethodName = string.Empty;

		public void Execute (UnityEngine.Object Sender = null) {
			if (Target && Application.isPlaying)
				Target.gameObject.SendMessage (MethodName, Sender, SendMessageOptions.DontRequireReceiver);
		}
	}
}
