// Stand-in for the native sign-in and analytics bridge: there is no account service here, so login
// succeeds at once with no open id; reports, toasts and analytics events are logged.
using System;
using UnityEngine;

namespace NativeConnect
{
    public static class Connect
    {
        public static string SDKOpenId => string.Empty;
        public static string DeviceCode => Environment.MachineName;

        public static void callLogin(string param, Action<string> onSuccess, Action<string> onChange) => onSuccess(string.Empty);
        public static void callReportRoleInfo(string roleId) => Debug.Log("[Role] " + roleId);
        public static void showToast(string message) => Debug.Log("[Toast] " + message);
        public static void PostEvent(string category, string action, string label) => Debug.Log("[GA] " + category + " / " + action + " / " + label);
    }
}
