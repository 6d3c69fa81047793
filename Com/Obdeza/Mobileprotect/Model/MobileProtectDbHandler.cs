/*
 * Wraps a Java SQLiteOpenHelper subclass that stores SdkEvent records, exposing the full event
 * list, an event count, single and batch deletion, single update, and the onCreate and onUpgrade
 * lifecycle hooks. Every managed member packs its arguments into a stack-allocated
 * JniArgumentValue array and calls the matching Java method through the shared _members table,
 * keyed by method name and JNI signature. Each method paired with a cb_ field, a handler and an n_
 * function can also be called from Java into a managed subclass override. Android's
 * SQLiteOpenHelper itself calls onCreate when the database is first created and onUpgrade when the
 * requested version is higher than the stored one.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Obdeza.Mobileprotect.Model {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']"
    [global::Android.Runtime.Register ("com/obdeza/mobileprotect/model/MobileProtectDbHandler", DoNotGenerateAcw=true)]
    public class MobileProtectDbHandler : global::Android.Database.Sqlite.SQLiteOpenHelper {
        /// <summary>
        /// JNI class handle for the Java helper class, resolved once through the peer-member table
        /// and shared by all instances.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Per-type registry of the Java class and its cached method IDs; every constructor and
        /// method call below looks its target up here, so the class name string must match the Java
        /// class exactly.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/obdeza/mobileprotect/model/MobileProtectDbHandler", typeof (MobileProtectDbHandler));

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// The runtime uses this class and the managed type below as the dispatch boundary: when a
        /// managed subclass calls a base method, the call goes non-virtually to this Java class so
        /// it does not re-enter the managed override.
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
        /// Used by the runtime to wrap a Java helper that already exists, taking over the reference
        /// or not as transfer says.
        /// </summary>
        protected MobileProtectDbHandler (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/constructor[@name='MobileProtectDbHandler' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
        [global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
        public unsafe MobileProtectDbHandler (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero handle means the Java peer was already created, for example when Java
            // activated a managed subclass, so no second Java object is built.
            if (Handle != IntPtr.Zero)
                return;

            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // The context is passed by its existing handle, so no local reference is created
                // here and none has to be deleted; a null context becomes a null Java reference.
                __args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                // StartCreateInstance returns the new Java object for this object's runtime type,
                // SetHandle binds it and takes over the local reference, and FinishCreateInstance
                // completes the constructor call; SetHandle has to come between them so the
                // wrapper holds the object when construction finishes.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", ((object) this).GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
            } finally {
                // Keeps the context wrapper, and so its handle, alive until the Java constructor
                // has returned.
                GC.KeepAlive (context);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of AllSdkEvents; the handler
        /// named in the Register attribute creates it once.
        /// </summary>
        static Delegate? cb_getAllSdkEvents;
#pragma warning disable 0169
        static Delegate GetGetAllSdkEventsHandler ()
        {
            if (cb_getAllSdkEvents == null)
                cb_getAllSdkEvents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAllSdkEvents);
            return cb_getAllSdkEvents;
        }

        /// <summary>
        /// Reads the managed override's list and converts it to a new Java list local reference
        /// that is returned to the Java caller.
        /// </summary>
        static IntPtr n_GetAllSdkEvents (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JavaList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent>.ToLocalJniHandle (__this.AllSdkEvents);
        }
#pragma warning restore 0169

        /// <summary>
        /// Cached delegate for Java calls into a managed override of SdkEventsCount.
        /// </summary>
        static Delegate? cb_getSdkEventsCount;
#pragma warning disable 0169
        static Delegate GetGetSdkEventsCountHandler ()
        {
            if (cb_getSdkEventsCount == null)
                cb_getSdkEventsCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetSdkEventsCount);
            return cb_getSdkEventsCount;
        }

        /// <summary>
        /// The int crosses JNI unchanged, so unlike the list callback no handle conversion is
        /// needed.
        /// </summary>
        static int n_GetSdkEventsCount (IntPtr jnienv, IntPtr native__this)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return __this.SdkEventsCount;
        }
#pragma warning restore 0169

        public virtual unsafe global::System.Collections.Generic.IList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent>? AllSdkEvents {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='getAllSdkEvents' and count(parameter)=0]"
            [Register ("getAllSdkEvents", "()Ljava/util/List;", "GetGetAllSdkEventsHandler")]
            get {
                // Key made of method name and signature; ()Ljava/util/List; means no parameters
                // and a java.util.List result.
                const string __id = "getAllSdkEvents.()Ljava/util/List;";
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
                // Wraps the returned Java list as an IList of SdkEvent and takes over its local
                // reference; a null Java list yields null.
                return global::Android.Runtime.JavaList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public virtual unsafe int SdkEventsCount {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='getSdkEventsCount' and count(parameter)=0]"
            [Register ("getSdkEventsCount", "()I", "GetGetSdkEventsCountHandler")]
            get {
                const string __id = "getSdkEventsCount.()I";
                return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, null);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of DeleteMultipleSdkEvents.
        /// </summary>
        static Delegate? cb_deleteMultipleSdkEvents_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetDeleteMultipleSdkEvents_Ljava_util_List_Handler ()
        {
            if (cb_deleteMultipleSdkEvents_Ljava_util_List_ == null)
                cb_deleteMultipleSdkEvents_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteMultipleSdkEvents_Ljava_util_List_);
            return cb_deleteMultipleSdkEvents_Ljava_util_List_;
        }

        /// <summary>
        /// The incoming list reference belongs to the Java caller, so it is wrapped with
        /// DoNotTransfer and neither freed nor taken over before being handed to the managed
        /// override.
        /// </summary>
        static void n_DeleteMultipleSdkEvents_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sdkEventList)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::System.Collections.Generic.IList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent> sdkEventList = global::Android.Runtime.JavaList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent>.FromJniHandle (native_sdkEventList, JniHandleOwnership.DoNotTransfer)!;
            __this.DeleteMultipleSdkEvents (sdkEventList);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='deleteMultipleSdkEvents' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.obdeza.mobileprotect.model.SdkEvent&gt;']]"
        [Register ("deleteMultipleSdkEvents", "(Ljava/util/List;)V", "GetDeleteMultipleSdkEvents_Ljava_util_List_Handler")]
        public virtual unsafe void DeleteMultipleSdkEvents (global::System.Collections.Generic.IList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent>? sdkEventList)
        {
            const string __id = "deleteMultipleSdkEvents.(Ljava/util/List;)V";
            // Builds a Java list local reference from the managed list to match the java.util.List
            // parameter; it is deleted in finally even if the Java call throws.
            IntPtr native_sdkEventList = global::Android.Runtime.JavaList<global::Com.Obdeza.Mobileprotect.Model.SdkEvent>.ToLocalJniHandle (sdkEventList);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_sdkEventList);
                // Virtual dispatch, so a Java override of deleteMultipleSdkEvents is the one that
                // runs.
                _members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_sdkEventList);
                // Keeps the managed list reachable until Java has finished with the converted
                // reference.
                GC.KeepAlive (sdkEventList);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of DeleteSdkEvent.
        /// </summary>
        static Delegate? cb_deleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_;
#pragma warning disable 0169
        static Delegate GetDeleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_Handler ()
        {
            if (cb_deleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_ == null)
                cb_deleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_);
            return cb_deleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_;
        }

        /// <summary>
        /// Wraps both the helper and the incoming SdkEvent without taking over either reference,
        /// since both belong to the Java caller.
        /// </summary>
        static void n_DeleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sdkEvent)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Obdeza.Mobileprotect.Model.SdkEvent sdkEvent = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.SdkEvent> (native_sdkEvent, JniHandleOwnership.DoNotTransfer)!;
            __this.DeleteSdkEvent (sdkEvent);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='deleteSdkEvent' and count(parameter)=1 and parameter[1][@type='com.obdeza.mobileprotect.model.SdkEvent']]"
        [Register ("deleteSdkEvent", "(Lcom/obdeza/mobileprotect/model/SdkEvent;)V", "GetDeleteSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_Handler")]
        public virtual unsafe void DeleteSdkEvent (global::Com.Obdeza.Mobileprotect.Model.SdkEvent? sdkEvent)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null event reaches Java as a null reference; otherwise the event's own handle
                // is passed, so no temporary reference is created or deleted.
                __args [0] = new JniArgumentValue ((sdkEvent == null) ? IntPtr.Zero : sdkEvent.Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("deleteSdkEvent.(Lcom/obdeza/mobileprotect/model/SdkEvent;)V", this, __args);
            } finally {
                // Keeps the event wrapper alive so its handle stays valid for the whole Java call.
                GC.KeepAlive (sdkEvent);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of OnCreate.
        /// </summary>
        static Delegate? cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_;
#pragma warning disable 0169
        static Delegate GetOnCreate_Landroid_database_sqlite_SQLiteDatabase_Handler ()
        {
            if (cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_ == null)
                cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_OnCreate_Landroid_database_sqlite_SQLiteDatabase_);
            return cb_onCreate_Landroid_database_sqlite_SQLiteDatabase_;
        }

        /// <summary>
        /// Unlike the SdkEvent callbacks, db stays nullable here, so a managed override of OnCreate
        /// can receive null.
        /// </summary>
        static void n_OnCreate_Landroid_database_sqlite_SQLiteDatabase_ (IntPtr jnienv, IntPtr native__this, IntPtr native_db)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Database.Sqlite.SQLiteDatabase? db = global::Java.Lang.Object.GetObject<global::Android.Database.Sqlite.SQLiteDatabase> (native_db, JniHandleOwnership.DoNotTransfer);
            __this.OnCreate (db);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='onCreate' and count(parameter)=1 and parameter[1][@type='android.database.sqlite.SQLiteDatabase']]"
        [Register ("onCreate", "(Landroid/database/sqlite/SQLiteDatabase;)V", "GetOnCreate_Landroid_database_sqlite_SQLiteDatabase_Handler")]
        public override unsafe void OnCreate (global::Android.Database.Sqlite.SQLiteDatabase? db)
        {
            // Forwards to the Java class's onCreate, which SQLiteOpenHelper calls when the
            // database is first created; a base call from a managed subclass reaches this Java
            // implementation non-virtually.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((db == null) ? IntPtr.Zero : ((global::Java.Lang.Object) db).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("onCreate.(Landroid/database/sqlite/SQLiteDatabase;)V", this, __args);
            } finally {
                GC.KeepAlive (db);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of OnUpgrade.
        /// </summary>
        static Delegate? cb_onUpgrade_Landroid_database_sqlite_SQLiteDatabase_II;
#pragma warning disable 0169
        static Delegate GetOnUpgrade_Landroid_database_sqlite_SQLiteDatabase_IIHandler ()
        {
            if (cb_onUpgrade_Landroid_database_sqlite_SQLiteDatabase_II == null)
                cb_onUpgrade_Landroid_database_sqlite_SQLiteDatabase_II = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLII_V) n_OnUpgrade_Landroid_database_sqlite_SQLiteDatabase_II);
            return cb_onUpgrade_Landroid_database_sqlite_SQLiteDatabase_II;
        }

        /// <summary>
        /// The two version ints arrive unchanged beside db and are passed straight to the managed
        /// override.
        /// </summary>
        static void n_OnUpgrade_Landroid_database_sqlite_SQLiteDatabase_II (IntPtr jnienv, IntPtr native__this, IntPtr native_db, int oldVersion, int newVersion)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Android.Database.Sqlite.SQLiteDatabase? db = global::Java.Lang.Object.GetObject<global::Android.Database.Sqlite.SQLiteDatabase> (native_db, JniHandleOwnership.DoNotTransfer);
            __this.OnUpgrade (db, oldVersion, newVersion);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='onUpgrade' and count(parameter)=3 and parameter[1][@type='android.database.sqlite.SQLiteDatabase'] and parameter[2][@type='int'] and parameter[3][@type='int']]"
        [Register ("onUpgrade", "(Landroid/database/sqlite/SQLiteDatabase;II)V", "GetOnUpgrade_Landroid_database_sqlite_SQLiteDatabase_IIHandler")]
        public override unsafe void OnUpgrade (global::Android.Database.Sqlite.SQLiteDatabase? db, int oldVersion, int newVersion)
        {
            try {
                // Three slots in the order of the (Landroid/database/sqlite/SQLiteDatabase;II)V
                // signature: for an upgrade from version 1 to version 2 the array holds db, then
                // 1, then 2; swapping the two ints would swap the versions Java sees.
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue ((db == null) ? IntPtr.Zero : ((global::Java.Lang.Object) db).Handle);
                __args [1] = new JniArgumentValue (oldVersion);
                __args [2] = new JniArgumentValue (newVersion);
                _members.InstanceMethods.InvokeVirtualVoidMethod ("onUpgrade.(Landroid/database/sqlite/SQLiteDatabase;II)V", this, __args);
            } finally {
                // Keeps the database wrapper alive until the Java upgrade call returns.
                GC.KeepAlive (db);
            }
        }

        /// <summary>
        /// Cached delegate for Java calls into a managed override of UpdateSdkEvent.
        /// </summary>
        static Delegate? cb_updateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_;
#pragma warning disable 0169
        static Delegate GetUpdateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_Handler ()
        {
            if (cb_updateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_ == null)
                cb_updateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_UpdateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_);
            return cb_updateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_;
        }

        /// <summary>
        /// Returns the managed override's int straight back to the Java caller.
        /// </summary>
        static int n_UpdateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_sdkEvent)
        {
            global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.MobileProtectDbHandler> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Com.Obdeza.Mobileprotect.Model.SdkEvent sdkEvent = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.Model.SdkEvent> (native_sdkEvent, JniHandleOwnership.DoNotTransfer)!;
            return __this.UpdateSdkEvent (sdkEvent);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect.model']/class[@name='MobileProtectDbHandler']/method[@name='updateSdkEvent' and count(parameter)=1 and parameter[1][@type='com.obdeza.mobileprotect.model.SdkEvent']]"
        [Register ("updateSdkEvent", "(Lcom/obdeza/mobileprotect/model/SdkEvent;)I", "GetUpdateSdkEvent_Lcom_obdeza_mobileprotect_model_SdkEvent_Handler")]
        public virtual unsafe int UpdateSdkEvent (global::Com.Obdeza.Mobileprotect.Model.SdkEvent? sdkEvent)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue ((sdkEvent == null) ? IntPtr.Zero : sdkEvent.Handle);
                // The int from Java's updateSdkEvent is returned as is; because the return sits
                // inside try, finally still runs GC.KeepAlive after the call.
                return _members.InstanceMethods.InvokeVirtualInt32Method ("updateSdkEvent.(Lcom/obdeza/mobileprotect/model/SdkEvent;)I", this, __args);
            } finally {
                GC.KeepAlive (sdkEvent);
            }
        }

    }
}
