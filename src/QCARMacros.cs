/*
 * Keeps the platform library's name in one shared compile-time constant.
 */
using UnityEngine;

internal struct QCARMacros
{
    /// <summary>
    /// Callers embed this value when they are compiled.
    /// </summary>
    public const string PLATFORM_DLL = "QCARWrapper";
}
