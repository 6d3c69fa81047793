/*
 * Wraps a Java event-context class so managed code can build one from a string dictionary, read it
 * back as an org.json JSONObject, or rebuild one from a JSONObject. Every call goes through the
 * shared _members table, which resolves the Java class once and caches method IDs under keys made
 * of the method name and JNI signature, such as "getEventContextJson.()Lorg/json/JSONObject;". The
 * cb_ field, its handler and the n_ function let Java reach a managed override of
 * EventContextJson. The protected IntPtr constructor lets the runtime wrap a Java instance that
 * already exists.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obdeza.Mobileprotect.Model {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='EventContext']"
    [global::Android.Runtime.Register ("com/obdeza/mobileprotect/model/EventContext", DoNotGenerateAcw=true)]
    public class EventContext : global::Java.Lang.Object {
        /// <summary>
        /// JNI class handle for the Java type, read from the peer-member table so it is resolved
        /// once and shared by every instance.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Per-type registry of the Java class and its cached constructor, instance and static
        /// method IDs; every member below looks methods up through it, so the JNI class name must
        /// match the Java class exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/obdeza/mobileprotect/model/EventContext", typeof (EventContext));

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// The runtime uses this class and the managed type below as the dispatch boundary: a call
        /// made from a managed subclass goes non-virtually to this Java class's implementation, so
        /// a base call does not loop back into the managed override.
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
        /// Used by the runtime to wrap an existing Java instance; transfer says whether this
        /// wrapper takes over the given reference.
        /// </summary>
        protected EventContext (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='EventContext']/constructor[@name='EventContext' and count(parameter)=1 and parameter[1][@type='java.util.HashMap']]"
        [global::Android.Runtime.Register (".ctor", "(Ljava/util/HashMap;)V", "")]
        public unsafe EventContext (System.Collections.Generic.IDictionary<string, string>? contextValuesMap) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means the Java peer already exists, for example when Java created a
            // managed subclass and activated it, so a second Java object must not be created.
            if (Handle != IntPtr.Zero)
                return;

            // Converts the dictionary into a Java map local reference for the HashMap parameter;
            // it is released in finally after the constructor call.
            IntPtr native_contextValuesMap = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (contextValuesMap);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_contextValuesMap);
                // Construction is split: StartCreateInstance returns a new Java object for this
                // object's runtime type, SetHandle binds it to this wrapper and takes over the
                // local reference, and FinishCreateInstance completes the Java constructor call
                // with the same arguments.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/util/HashMap;)V", ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/util/HashMap;)V", this, __args);
            } finally {
                // Frees the temporary map reference even if construction throws; GC.KeepAlive
                // keeps the managed dictionary reachable until the Java call has returned.
                JNIEnv.DeleteLocalRef (native_contextValuesMap);
                GC.KeepAlive (contextValuesMap);
            }
        }

        /// <summary>
        /// Cached delegate that the runtime registers as the native method when a managed subclass
        /// overrides EventContextJson; created once by the handler below.
        /// </summary>
        static Delegate? cb_getEventContextJson;
#pragma warning disable 0169
        static Delegate GetGetEventContextJsonHandler ()
        {
            if (cb_getEventContextJson == null)
                cb_getEventContextJson = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetEventContextJson);
            return cb_getEventContextJson;
        }

        /// <summary>
        /// Entry from Java into a managed override: finds the wrapper for the Java this without
        /// taking over its reference, reads EventContextJson and returns the result as a new local
        /// reference.
        /// </summary>
        static IntPtr n_GetEventContextJson (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Obdeza.Mobileprotect.Model.EventContext __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.EventContext> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.EventContextJson);
        }
#pragma warning restore 0169

        public virtual unsafe global::Org.Json.JSONObject? EventContextJson {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='EventContext']/method[@name='getEventContextJson' and count(parameter)=0]"
            [Register ("getEventContextJson", "()Lorg/json/JSONObject;", "GetGetEventContextJsonHandler")]
            get {
                const string __id = "getEventContextJson.()Lorg/json/JSONObject;";
                // Virtual dispatch through Java, so a Java override of getEventContextJson runs;
                // the null argument pointer means no parameters.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // TransferLocalRef hands the returned local reference to the wrapper; the ! only
                // silences the nullable check, so a null Java result still comes back as null.
                return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='EventContext']/method[@name='getEventContextFromJson' and count(parameter)=1 and parameter[1][@type='org.json.JSONObject']]"
        [Register ("getEventContextFromJson", "(Lorg/json/JSONObject;)Lcom/obdeza/mobileprotect/model/EventContext;", "")]
        public static unsafe global::Com.Obdeza.Mobileprotect.Model.EventContext? GetEventContextFromJson (global::Org.Json.JSONObject? eventContextJsonObj)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null JSONObject reaches Java as a null reference; otherwise its existing
                // handle is passed, so nothing needs deleting afterwards.
                __args [0] = new JniArgumentValue ((eventContextJsonObj == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventContextJsonObj).Handle);
            var __rm = _members.StaticMethods.InvokeObjectMethod ("getEventContextFromJson.(Lorg/json/JSONObject;)Lcom/obdeza/mobileprotect/model/EventContext;", __args);
            // A static call needs no instance; the returned local reference becomes owned by the
            // wrapper, and a null Java result yields null.
            return global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.EventContext> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        } finally {
                GC.KeepAlive (eventContextJsonObj);
            }
        }

    }
}
