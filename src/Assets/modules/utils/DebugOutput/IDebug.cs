/*
 * Contract for debug output: Log, LogWarning and LogError each have a matching event that carries
 * the message object. It also offers colored line and ray drawing, a break call and a debug-build
 * flag.
 */
using System;
using UnityEngine;


namespace Assets.modules.utils.DebugOutput
{
    public interface IDebug
    {
        event Action< object > LogAction;
        event Action< object > LogErrorAction;
        event Action< object > LogWarningAction;

        bool IsDebugBuild { get; }

        void DrawLine( Vector3 start, Vector3 end, Color color );
        void DrawRay( Vector3 start, Vector3 dir, Color color );
        void Break();

        void Log( object message );
        void LogError( object message );
        void LogWarning( object message );
    }
}
