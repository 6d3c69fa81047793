/*
 * Wraps a Java TimerTask that is built from an Android Context and an API key string, so managed
 * code can create it, run it directly or ask it to schedule its own execution. As a TimerTask, its
 * run method is what a java.util.Timer calls on each execution. Run and ScheduleExecution both
 * forward to the Java implementation through the shared _members table, and their cb_ fields,
 * handlers and n_ functions let Java call into a managed subclass that overrides either method.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obdeza.Mobileprotect.Network {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect.network']/class[@name='TelemetryServerSynchronizer']"
    [global::Android.Runtime.Register ("com/obdeza/mobileprotect/network/TelemetryServerSynchronizer", DoNotGenerateAcw=true)]
    public class TelemetryServerSynchronizer : global::Java.Util.TimerTask {
        /// <summary>
        /// JNI class handle for the Java task class, resolved once through the peer-member table.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Per-type registry of the Java class and its cached method IDs, used by the constructor,
        /// Run and ScheduleExecution.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/obdeza/mobileprotect/network/TelemetryServerSynchronizer", typeof (TelemetryServerSynchronizer));

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// The runtime uses this class and the managed type below as the dispatch boundary, so a
        /// base call from a managed subclass reaches the Java implementation instead of looping
        /// back into the override.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used by the runtime to wrap an existing Java task instance, taking over the reference or
        /// not as transfer says.
        /// </summary>
        protected TelemetryServerSynchronizer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.obdeza.mobileprotect.network']/class[@name='TelemetryServerSynchronizer']/constructor[@name='TelemetryServerSynchronizer' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='java.lang.String']]"
        [global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Ljava/lang/String;)V", "")]
        public unsafe TelemetryServerSynchronizer (global::Android.Content.Context? context, string? mobileProtectApiKey) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means the Java peer already exists, for example when Java activated
            // a managed subclass, so no second Java object is built.
            if (Handle != IntPtr.Zero)
                return;

            // Converts the API key into a new Java string local reference, freed in finally; the
            // context is passed by its existing handle and needs only GC.KeepAlive.
            IntPtr native_mobileProtectApiKey = JNIEnv.NewString (mobileProtectApiKey);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                // Argument order must match the (Landroid/content/Context;Ljava/lang/String;)V
                // signature: context first, key second.
                __args [1] = new JniArgumentValue (native_mobileProtectApiKey);
                var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", ((object) this).GetType (), __args);
                // Binds the new Java object to this wrapper and takes over its local reference
                // before FinishCreateInstance completes construction.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;Ljava/lang/String;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_mobileProtectApiKey);
                GC.KeepAlive (context);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of Run, created once by the
        /// handler named in the Register attribute.
        /// </summary>
        static Delegate? cb_run;
#pragma warning disable 0169
        static Delegate GetRunHandler ()
        {
            if (cb_run == null)
                cb_run = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Run);
            return cb_run;
        }

        /// <summary>
        /// Entry point when Java, for example a Timer thread, calls run on a managed subclass;
        /// finds the wrapper without taking over the reference and calls the override.
        /// </summary>
        static void n_Run (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Obdeza.Mobileprotect.Network.TelemetryServerSynchronizer __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Network.TelemetryServerSynchronizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.Run ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.network']/class[@name='TelemetryServerSynchronizer']/method[@name='run' and count(parameter)=0]"
        [Register ("run", "()V", "GetRunHandler")]
        public override unsafe void Run ()
        {
            const string __id = "run.()V";
            // Invokes Java's run synchronously on the calling thread; no arguments are passed.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of ScheduleExecution.
        /// </summary>
        static Delegate? cb_scheduleExecution;
#pragma warning disable 0169
        static Delegate GetScheduleExecutionHandler ()
        {
            if (cb_scheduleExecution == null)
                cb_scheduleExecution = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_ScheduleExecution);
            return cb_scheduleExecution;
        }

        /// <summary>
        /// Finds the managed wrapper for the Java this and calls its ScheduleExecution override.
        /// </summary>
        static void n_ScheduleExecution (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Obdeza.Mobileprotect.Network.TelemetryServerSynchronizer __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Network.TelemetryServerSynchronizer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            __this.ScheduleExecution ();
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.network']/class[@name='TelemetryServerSynchronizer']/method[@name='scheduleExecution' and count(parameter)=0]"
        [Register ("scheduleExecution", "()V", "GetScheduleExecutionHandler")]
        public virtual unsafe void ScheduleExecution ()
        {
            const string __id = "scheduleExecution.()V";
            // Forwards to Java's scheduleExecution with no arguments; how and when the task is
            // scheduled is decided by the Java class.
            _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
        }
    }
}
