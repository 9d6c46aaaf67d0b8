/*
 * Runs coroutines for code that has no MonoBehaviour, using a hidden host that is created on the
 * first Start call and reused after that.
 */
using System.Collections;
using UnityEngine;

namespace I2
{
	public class CoroutineManager : MonoBehaviour
	{
		static CoroutineManager mInstance;

		public static Coroutine Start(IEnumerator coroutine)
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("_Coroutiner");
				go.hideFlags |= HideFlags.HideAndDontSave;
				mInstance = go.AddComponent<CoroutineManager>();
				// DontDestroyOnLoad is only applied in play mode, so the host survives scene loads
				// there.
				if (Application.isPlaying)
					DontDestroyOnLoad(go);
			}

			return mInstance.StartCoroutine(coroutine);
		}
	}
}
