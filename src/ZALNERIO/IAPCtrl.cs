/*
 * MonoBehaviour with a static BuyProduct entry that takes a product id and a bool result callback.
 */
using System;
using UnityEngine;

namespace ZALNERIO
{
	public class IAPCtrl : MonoBehaviour
	{
		private void Awake() { }

		public static void BuyProduct(string productId, Action<bool> iapResult) { }
	}
}
