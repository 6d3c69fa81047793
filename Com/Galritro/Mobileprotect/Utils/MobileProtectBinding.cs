/*
 * Exposes several Java classes of a mobile protection library to C# as managed peers. Each peer is
 * tied to its Java class through a static JniPeerMembers table, which finds methods and fields by
 * name and JNI signature. A call from C# turns its arguments into JNI local references and invokes
 * the Java member. It then releases those references in a finally block, while GC.KeepAlive holds
 * the managed arguments until the call returns. IndividualConfig also runs the other way: static
 * n_ callbacks, built on demand by the handler methods named in its Register attributes, let Java
 * reach managed overrides of its properties. Const values are compiled into C# as literals,
 * whereas BuildConfig.Debug and the MobileProtect static fields are read from Java on every
 * access.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Galritro.Mobileprotect.Utils
{
	/// <summary>
	/// Holds only static members that wrap Java static functions and one constant. The only
	/// constructor is internal and wraps an existing Java reference, so C# callers never create
	/// instances.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/galritro/mobileprotect/utils/VariantUtilsKt", DoNotGenerateAcw=true)]
	public sealed class VariantUtilsKt : global::Java.Lang.Object {
		
		/// <summary>
		/// Because this is a C# const, its value is fixed into calling assemblies at build time
		/// rather than read from the Java field.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute("LANG_AJ")]
		public const string LangAj = (string) "aspectj";

		/// <summary>
		/// Resolves the Java class handle through _members. The 'new' hides the inherited member of
		/// the same name, so code in this assembly gets this class's handle rather than the base
		/// one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Hands the base Java.Lang.Object the static member table of this class, so lookups use
		/// this class's Java name and not the base class's.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// ThresholdClass and ThresholdType are used by the base for virtual-dispatch decisions.
		/// This class has no instance methods, so they only keep the peer consistent with the
		/// others.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Runs when the runtime wraps an existing Java reference; transfer says whether the
		/// wrapper takes ownership of that reference.
		/// </summary>
		internal VariantUtilsKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		/// <summary>
		/// Created once when the type initializes. Every field and method lookup in this class goes
		/// through it, keyed by the Java class path.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/galritro/mobileprotect/utils/VariantUtilsKt", typeof (VariantUtilsKt));
		// Metadata.xml XPath method reference: path="/package[@name='com.galritro.mobileprotect.utils']/class[@name='VariantUtilsKt']/method[@name='from' and count(parameter)=2 and parameter[1][@type='java.util.Collection&lt;? super E&gt;'] and parameter[2][@type='java.util.Collection&lt;? extends E&gt;']]"
		[global::Android.Runtime.RegisterAttribute ("from", "(Ljava/util/Collection;Ljava/util/Collection;)V", "")]
		[global::Java.Interop.JavaTypeParameters (new global::System.String [] {"E"})]
		public static unsafe void From (global::System.Collections.ICollection obj, global::System.Collections.ICollection elems)
		{
			// The id joins the Java method name and its JNI descriptor. Here the descriptor reads
			// as two java.util.Collection parameters (Ljava/util/Collection;) and a void return
			// (V).
			const string __id = "from.(Ljava/util/Collection;Ljava/util/Collection;)V";
			// Both collections become JNI local references, which must be freed in the finally
			// block below whether or not the Java call throws.
			IntPtr native_obj = global::Android.Runtime.JavaCollection.ToLocalJniHandle (obj);
			IntPtr native_elems = global::Android.Runtime.JavaCollection.ToLocalJniHandle (elems);
			try {
				// The argument array lives on the stack and is valid only for the duration of this
				// call, which avoids a heap allocation per call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_obj);
				__args [1] = new JniArgumentValue (native_elems);
				// Static dispatch on the Java class; no instance is involved, and a Java exception
				// surfaces as a managed exception after the finally runs.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Freeing local references matters on threads that stay in managed code, because
				// the JNI local reference table is limited and would otherwise fill up across
				// repeated calls.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_obj);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_elems);
				// Keeps the managed collections from being collected before the Java call has
				// finished with the handles made from them.
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (elems);
			}
		}

		// Metadata.xml XPath method reference: path="/package[@name='com.galritro.mobileprotect.utils']/class[@name='VariantUtilsKt']/method[@name='shl' and count(parameter)=2 and parameter[1][@type='java.util.Collection&lt;? extends E&gt;'] and parameter[2][@type='E']]"
		[global::Android.Runtime.RegisterAttribute ("shl", "(Ljava/util/Collection;Ljava/lang/Object;)Ljava/util/Collection;", "")]
		[global::Java.Interop.JavaTypeParameters (new global::System.String [] {"E"})]
		public static unsafe global::System.Collections.ICollection? Shl (global::System.Collections.ICollection obj, global::Java.Lang.Object? elem)
		{
			// The descriptor reads as a Collection and an Object in, and a Collection out.
			const string __id = "shl.(Ljava/util/Collection;Ljava/lang/Object;)Ljava/util/Collection;";
			IntPtr native_obj = global::Android.Runtime.JavaCollection.ToLocalJniHandle (obj);
			// The element is a plain Java object, so it goes through JNIEnv rather than the
			// collection converter used for the first argument.
			IntPtr native_elem = global::Android.Runtime.JNIEnv.ToLocalJniHandle (elem);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_obj);
				__args [1] = new JniArgumentValue (native_elem);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// TransferLocalRef gives the returned wrapper ownership of the local reference
				// from the call, which is why the result handle is not deleted in the finally
				// block. The return type is nullable.
				return global::Android.Runtime.JavaCollection.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the two argument references are released here; the result reference now
				// belongs to the returned collection.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_obj);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_elem);
				global::System.GC.KeepAlive (obj);
				global::System.GC.KeepAlive (elem);
			}
		}
		
	}
}

namespace Com.Galritro.Mobileprotect.Plugin
{
	/// <summary>
	/// Carries only the peer infrastructure and exposes no Java methods or fields to C#.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/galritro/mobileprotect/plugin/PluginSetupKt", DoNotGenerateAcw=true)]
	public sealed class PluginSetupKt : global::Java.Lang.Object {
		
		/// <summary>
		/// Same class-handle lookup as in the other peers, through this class's own _members table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Gives the base class this type's member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Dispatch properties kept for the base class; with no instance methods here they have no
		/// visible effect.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Only used to wrap an existing Java reference, so C# code cannot create an instance
		/// directly.
		/// </summary>
		internal PluginSetupKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}


		/// <summary>
		/// Binds this peer to its Java class path once per type.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/galritro/mobileprotect/plugin/PluginSetupKt", typeof (PluginSetupKt));
	}
}

namespace Com.Obdeza.Mobileprotect
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='BuildConfig']"
	[global::Android.Runtime.Register ("com/obdeza/mobileprotect/BuildConfig", DoNotGenerateAcw=true)]
	public sealed class BuildConfig : global::Java.Lang.Object {
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='BuildConfig']/field[@name='BUILD_TYPE']"
		[global::Android.Runtime.RegisterAttribute("BUILD_TYPE")]
		public const string BuildType = (string) "debug";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='BuildConfig']/field[@name='DEBUG']"
		[global::Android.Runtime.RegisterAttribute("DEBUG")]
		public static bool Debug {
			// DEBUG.Z names the Java static field DEBUG with the JNI type Z, which is boolean.
			// Unlike the const BuildType above, this value is fetched from Java on every read.
			get { return _members.StaticFields.GetBooleanValue ("DEBUG.Z"); }
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='BuildConfig']/field[@name='LIBRARY_PACKAGE_NAME']"
		[global::Android.Runtime.RegisterAttribute("LIBRARY_PACKAGE_NAME")]
		public const string LibraryPackageName = (string) "com.obdeza.mobileprotect";
		
		/// <summary>
		/// Resolves the Java BuildConfig class handle from _members.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Supplies the base class with this type's member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Dispatch properties returned to the base class, resolved from the same _members table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Wraps an existing Java reference; the public constructor below is the one that makes a
		/// new Java object.
		/// </summary>
		internal BuildConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		
		/// <summary>
		/// Bound to the Java BuildConfig class path; used by the Debug field read and the
		/// constructor.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/obdeza/mobileprotect/BuildConfig", typeof (BuildConfig));
		
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='BuildConfig']/constructor[@name='BuildConfig' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe BuildConfig () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// ()V is the JNI descriptor of a constructor with no parameters.
			const string __id = "()V";
			// Returns early when a Java handle is already attached, as when Java created the
			// object and activated this peer, so a second Java object is not made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			
				// Passing the runtime type lets a managed subclass get a Java instance of its own
				// matching class rather than a plain BuildConfig.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The handle is attached before FinishCreateInstance so the managed peer is
				// already registered if the Java constructor calls back into managed code.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}
}

namespace Com.Obdeza.Mobileprotect
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']"
	[global::Android.Runtime.Register ("com/obdeza/mobileprotect/MobileProtectConstants", DoNotGenerateAcw=true)]
	[global::System.Obsolete ("Use the 'MobileProtectConstants' type. This type will be removed in a future release.", error: true)]
	public abstract class MobileProtectConstantsConsts : global::Com.Obdeza.Mobileprotect.MobileProtectConstants {
		/// <summary>
		/// The base constructor is internal and this one is private, so no other code can create or
		/// subclass this type. Combined with the error-level Obsolete attribute, any reference to
		/// it fails to compile.
		/// </summary>
		private MobileProtectConstantsConsts ()
		{
		}
	}
}

namespace Com.Obdeza.Mobileprotect
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']"
	[global::Android.Runtime.Register ("com/obdeza/mobileprotect/MobileProtectConstants", DoNotGenerateAcw=true)]
	public abstract class MobileProtectConstants : global::Java.Lang.Object {
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='BUILD_TYPE_IS_PROD']"
		[global::Android.Runtime.RegisterAttribute("BUILD_TYPE_IS_PROD")]
		public const bool BuildTypeIsProd = (bool) true;
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='MOBILEPROTECT_DB_NAME']"
		[global::Android.Runtime.RegisterAttribute("MOBILEPROTECT_DB_NAME")]
		public const string MobileprotectDbName = (string) "mobileprotect_db";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='MOBILEPROTECT_LOG']"
		[global::Android.Runtime.RegisterAttribute("MOBILEPROTECT_LOG")]
		public const string MobileprotectLog = (string) "MP_ANDROID";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='MOBILEPROTECT_SHARED_PREFERENCES_FILE_NAME']"
		[global::Android.Runtime.RegisterAttribute("MOBILEPROTECT_SHARED_PREFERENCES_FILE_NAME")]
		public const string MobileprotectSharedPreferencesFileName = (string) "mp_values";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='MOBILEPROTECT_VERSION']"
		[global::Android.Runtime.RegisterAttribute("MOBILEPROTECT_VERSION")]
		public const string MobileprotectVersion = (string) "1.0";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='OS_PLATFORM_NAME']"
		[global::Android.Runtime.RegisterAttribute("OS_PLATFORM_NAME")]
		public const string OsPlatformName = (string) "ANDROID";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='SDK_EVENTS_REPORTS_ENDPOINT']"
		[global::Android.Runtime.RegisterAttribute("SDK_EVENTS_REPORTS_ENDPOINT")]
		public const string SdkEventsReportsEndpoint = (string) "/ingest/v1/sdk_events_reports";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='SDK_EVENTS_REPORTS_URL']"
		[global::Android.Runtime.RegisterAttribute("SDK_EVENTS_REPORTS_URL")]
		public const string SdkEventsReportsUrl = (string) "https://mobile-protect-api.vendor.example/ingest/v1/sdk_events_reports";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='SERVER_URL']"
		[global::Android.Runtime.RegisterAttribute("SERVER_URL")]
		public const string ServerUrl = (string) "https://mobile-protect-api.vendor.example";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='SERVER_URL_DEV']"
		[global::Android.Runtime.RegisterAttribute("SERVER_URL_DEV")]
		public const string ServerUrlDev = (string) "https://mobile-protect-dev.vendor.example";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='SERVER_URL_PROD']"
		[global::Android.Runtime.RegisterAttribute("SERVER_URL_PROD")]
		public const string ServerUrlProd = (string) "https://mobile-protect-api.vendor.example";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='TRUSTKIT_REPORTS_ENDPOINT']"
		[global::Android.Runtime.RegisterAttribute("TRUSTKIT_REPORTS_ENDPOINT")]
		public const string TrustkitReportsEndpoint = (string) "/ingest/v1/trustkit_reports";
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']/field[@name='TRUSTKIT_REPORTS_URL']"
		[global::Android.Runtime.RegisterAttribute("TRUSTKIT_REPORTS_URL")]
		public const string TrustkitReportsUrl = (string) "https://mobile-protect-api.vendor.example/ingest/v1/trustkit_reports";
		
		/// <summary>
		/// Being abstract with an internal constructor, the class cannot be instantiated, nor
		/// subclassed outside this assembly. Its members are all compile-time constants and need no
		/// Java peer table.
		/// </summary>
		internal MobileProtectConstants ()
		{
		}
	}
}

namespace Com.Obdeza.Mobileprotect
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtectConstants']"
	[global::Android.Runtime.Register ("com/obdeza/mobileprotect/MobileProtectConstants", DoNotGenerateAcw=true)]
	internal class IMobileProtectConstantsInvoker : global::Java.Lang.Object, IMobileProtectConstants {
		
		/// <summary>
		/// Global reference to the actual Java class of the wrapped object, set in the constructor,
		/// returned as ThresholdClass and released in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The declared Java class, as opposed to the runtime class in class_ref; Validate uses it
		/// only for the type check.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return class_ref;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Returns the managed wrapper the runtime keeps for this handle, or creates one, typed as
		/// the interface; transfer controls ownership of the handle.
		/// </summary>
		public static global::Com.Obdeza.Mobileprotect.IMobileProtectConstants? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IMobileProtectConstants> (handle, transfer);
		}

		/// <summary>
		/// Runs inside the base constructor call, so a wrong handle is rejected before the base
		/// takes ownership of it. For example, a handle to a java.lang.String object fails the
		/// IsInstanceOf check and throws InvalidCastException naming both classes.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new global::System.InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.obdeza.mobileprotect.MobileProtectConstants"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference once and then zeroes it, so a repeated Dispose does
		/// not delete the same reference twice.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IMobileProtectConstantsInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that is valid only in the current JNI
			// frame.
			IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			// It is promoted to a global reference so ThresholdClass stays valid for the lifetime
			// of this object, and the local reference is then freed.
			this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
			global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
		}
		
		/// <summary>
		/// Bound to the same Java class path as MobileProtectConstants, but with the invoker as its
		/// managed type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obdeza/mobileprotect/MobileProtectConstants", typeof (IMobileProtectConstantsInvoker));
	}
}

namespace Com.Obdeza.Mobileprotect
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']"
	[global::Android.Runtime.Register ("com/obdeza/mobileprotect/IndividualConfig", DoNotGenerateAcw=true)]
	public class IndividualConfig : global::Java.Lang.Object {
		/// <summary>
		/// Class handle for IndividualConfig from its member table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Supplies the base class with this type's member table; the property accessors below rely
		/// on it.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// For virtual calls, the base compares the caller's type with ThresholdType. When the
		/// caller is a managed subclass, the Java method of ThresholdClass runs non-virtually, so
		/// an override calling the base property does not loop back into itself.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Protected so that subclasses can chain to it when the runtime wraps or activates an
		/// existing Java object.
		/// </summary>
		protected IndividualConfig (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		[global::Android.Runtime.RegisterAttribute (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe IndividualConfig (string configName) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The descriptor reads as one java.lang.String parameter and a void return.
			const string __id = "(Ljava/lang/String;)V";
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			
			// The .NET string becomes a new Java string local reference, which is freed in the
			// finally block after the Java constructor has copied what it needs.
			IntPtr native_configName = JNIEnv.NewString (configName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_configName);
				// Same two-step creation as the parameterless constructors, now passing the name
				// argument to both steps.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_configName);
			}
		}

		/// <summary>
		/// Caches the delegate so the marshaling wrapper is built only once per process.
		/// </summary>
		static Delegate? cb_getConfigName;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute on the ConfigName getter. The runtime
		/// calls it when a managed subclass overriding the getter registers its native methods, and
		/// the delegate is built on first use.
		/// </summary>
		static Delegate GetGetConfigNameHandler ()
		{
			if (cb_getConfigName == null)
				cb_getConfigName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetConfigName);
			return cb_getConfigName;
		}

		/// <summary>
		/// Entry point when Java calls getConfigName on an object backed by a managed subclass.
		/// DoNotTransfer is used because Java still owns native__this, and the virtual ConfigName
		/// getter runs the managed override.
		/// </summary>
		static IntPtr n_GetConfigName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Obdeza.Mobileprotect.IndividualConfig __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IndividualConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The result goes back to Java as a new local Java string built from the managed
			// value.
			return JNIEnv.NewString (__this.ConfigName);
		}
#pragma warning restore 0169

		/// <summary>
		/// Caches the delegate for the setter callback.
		/// </summary>
		static Delegate? cb_setConfigName_Ljava_lang_String_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named by the setConfigName registration; it builds the callback delegate on
		/// first use.
		/// </summary>
		static Delegate GetSetConfigName_Ljava_lang_String_Handler ()
		{
			if (cb_setConfigName_Ljava_lang_String_ == null)
				cb_setConfigName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetConfigName_Ljava_lang_String_);
			return cb_setConfigName_Ljava_lang_String_;
		}

		/// <summary>
		/// Reached when Java calls setConfigName on a managed subclass. The Java string is read
		/// without taking ownership, because the caller's reference stays with Java.
		/// </summary>
		static void n_SetConfigName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_configName)
		{
			global::Com.Obdeza.Mobileprotect.IndividualConfig __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IndividualConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var configName = JNIEnv.GetString (native_configName, JniHandleOwnership.DoNotTransfer);
			__this.ConfigName = configName;
		}
#pragma warning restore 0169

		/// <summary>
		/// Each get and set crosses into Java; no value is cached on the managed side.
		/// </summary>
		public virtual unsafe string? ConfigName {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']/method[@name='getConfigName' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getConfigName", "()Ljava/lang/String;", "GetGetConfigNameHandler")]
			get  {
				const string __id = "getConfigName.()Ljava/lang/String;";
				
					// Goes through the virtual-dispatch rules described at ThresholdType, so Java
					// overrides are honored and managed base calls do not recurse.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// Converts the returned Java string and frees its local reference in one step,
					// which TransferLocalRef requests.
					return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']/method[@name='setConfigName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("setConfigName", "(Ljava/lang/String;)V", "GetSetConfigName_Ljava_lang_String_Handler")]
			set {
				const string __id = "setConfigName.(Ljava/lang/String;)V";
				// A local Java string is created for the new value and released after the call.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the isEnabled callback.
		/// </summary>
		static Delegate? cb_isEnabled;
#pragma warning disable 0169
		/// <summary>
		/// Connector named on the Enabled getter; it creates the callback delegate once.
		/// </summary>
		static Delegate GetIsEnabledHandler ()
		{
			if (cb_isEnabled == null)
				cb_isEnabled = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsEnabled);
			return cb_isEnabled;
		}

		/// <summary>
		/// A Java boolean maps straight to a .NET bool, so no reference conversion is needed.
		/// </summary>
		static bool n_IsEnabled (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Obdeza.Mobileprotect.IndividualConfig __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IndividualConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Enabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setEnabled callback.
		/// </summary>
		static Delegate? cb_setEnabled_Z;
#pragma warning disable 0169
		/// <summary>
		/// Connector named on the Enabled setter; it builds the delegate on first request.
		/// </summary>
		static Delegate GetSetEnabled_ZHandler ()
		{
			if (cb_setEnabled_Z == null)
				cb_setEnabled_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetEnabled_Z);
			return cb_setEnabled_Z;
		}

		/// <summary>
		/// Called by Java with a plain boolean and forwards it to the virtual Enabled setter, which
		/// may be a managed override.
		/// </summary>
		static void n_SetEnabled_Z (IntPtr jnienv, IntPtr native__this, bool enabled)
		{
			global::Com.Obdeza.Mobileprotect.IndividualConfig __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IndividualConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Enabled = enabled;
		}
#pragma warning restore 0169

		/// <summary>
		/// Boolean property backed by the Java isEnabled and setEnabled methods.
		/// </summary>
		public virtual unsafe bool Enabled {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']/method[@name='isEnabled' and count(parameter)=0]"
			[global::Android.Runtime.Register ("isEnabled", "()Z", "GetIsEnabledHandler")]
			get  {
				const string __id = "isEnabled.()Z";
				
					// The result is a primitive returned by value, so there is no reference to
					// release.
					var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
					return __rm;
			}
			
			// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']/method[@name='setEnabled' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setEnabled", "(Z)V", "GetSetEnabled_ZHandler")]
			set {
				const string __id = "setEnabled.(Z)V";
				
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A boolean argument holds no JNI reference, so nothing has to be freed
					// afterwards.
					__args [0] = new JniArgumentValue (value);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Delegate cache for the getExceptionList callback.
		/// </summary>
		static Delegate? cb_getExceptionList;
#pragma warning disable 0169
		/// <summary>
		/// Connector named on the ExceptionList getter; it creates the delegate when first asked.
		/// </summary>
		static Delegate GetGetExceptionListHandler ()
		{
			if (cb_getExceptionList == null)
				cb_getExceptionList = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetExceptionList);
			return cb_getExceptionList;
		}

		/// <summary>
		/// Reached when Java calls getExceptionList on a managed subclass. It converts the
		/// override's IList of strings to a local Java List handle that is returned to Java.
		/// </summary>
		static IntPtr n_GetExceptionList (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Obdeza.Mobileprotect.IndividualConfig __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IndividualConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JavaList<string>.ToLocalJniHandle (__this.ExceptionList);
		}
#pragma warning restore 0169

		/// <summary>
		/// Delegate cache for the setExceptionList callback.
		/// </summary>
		static Delegate? cb_setExceptionList_Ljava_util_List_;
#pragma warning disable 0169
		/// <summary>
		/// Connector named on SetExceptionList; it builds the callback delegate lazily.
		/// </summary>
		static Delegate GetSetExceptionList_Ljava_util_List_Handler ()
		{
			if (cb_setExceptionList_Ljava_util_List_ == null)
				cb_setExceptionList_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetExceptionList_Ljava_util_List_);
			return cb_setExceptionList_Ljava_util_List_;
		}

		/// <summary>
		/// Wraps the incoming Java list without taking ownership and passes it to the virtual
		/// SetExceptionList, so a managed override receives a JavaList view.
		/// </summary>
		static void n_SetExceptionList_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_exceptionList)
		{
			global::Com.Obdeza.Mobileprotect.IndividualConfig __this = global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.IndividualConfig> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var exceptionList = global::Android.Runtime.JavaList.FromJniHandle (native_exceptionList, JniHandleOwnership.DoNotTransfer)!;
			__this.SetExceptionList (exceptionList);
		}
#pragma warning restore 0169

		/// <summary>
		/// Reading returns a typed IList of strings, while writing goes through SetExceptionList,
		/// which takes a non-generic IList, so the property has no setter.
		/// </summary>
		public virtual unsafe global::System.Collections.Generic.IList<string>? ExceptionList {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']/method[@name='getExceptionList' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getExceptionList", "()Ljava/util/List;", "GetGetExceptionListHandler")]
			get  {
				const string __id = "getExceptionList.()Ljava/util/List;";
				
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
					// The returned list wrapper takes ownership of the local reference from the
					// call.
					return global::Android.Runtime.JavaList<string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='IndividualConfig']/method[@name='setExceptionList' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.String&gt;']]"
		[global::Android.Runtime.Register ("setExceptionList", "(Ljava/util/List;)V", "GetSetExceptionList_Ljava_util_List_Handler")]
		public virtual unsafe void SetExceptionList (global::System.Collections.IList? exceptionList)
		{
			// The descriptor reads as one java.util.List parameter and a void return.
			const string __id = "setExceptionList.(Ljava/util/List;)V";
			// Converts the managed list to a local Java List reference for the call; that
			// reference is freed in the finally block.
			IntPtr native_exceptionList = global::Android.Runtime.JavaList.ToLocalJniHandle (exceptionList);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_exceptionList);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_exceptionList);
				// Keeps the managed list alive until Java has finished with the handle made from
				// it.
				global::System.GC.KeepAlive (exceptionList);
			}
		}
		
		/// <summary>
		/// Bound to the IndividualConfig Java class path; every accessor and constructor above
		/// resolves through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obdeza/mobileprotect/IndividualConfig", typeof (IndividualConfig));
	}
}

namespace Com.Obdeza.Mobileprotect
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtect']"
	[global::Android.Runtime.Register ("com/obdeza/mobileprotect/MobileProtect", DoNotGenerateAcw=true)]
	public class MobileProtect : global::Java.Lang.Object {
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtect']/field[@name='_config']"
		[global::Android.Runtime.Register ("_config")]
		public static global::Com.Obdeza.Mobileprotect.MobileProtectConfig? Config {
			// Reads the Java static field _config on every access, so changes made on the Java
			// side are visible immediately.
			get {
				const string __id = "_config.Lcom/obdeza/mobileprotect/MobileProtectConfig;";
				
				var __v = _members.StaticFields.GetObjectValue (__id);
				// Returns the managed peer for the field's object. TransferLocalRef lets that peer
				// take over the local reference produced by the read.
				return global::Java.Lang.Object.GetObject<global::Com.Obdeza.Mobileprotect.MobileProtectConfig> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			
			// Writes the Java static field directly. The local reference made for the value is
			// released afterwards, because the field keeps its own reference to the object.
			set {
				const string __id = "_config.Lcom/obdeza/mobileprotect/MobileProtectConfig;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtect']/field[@name='_hostApplication']"
		[global::Android.Runtime.Register ("_hostApplication")]
		public static global::Android.App.Application? HostApplication {
			// Reads the Java static field holding the host Application each time it is accessed.
			get {
				const string __id = "_hostApplication.Landroid/app/Application;";
				
				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<global::Android.App.Application> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			
			// Stores the given Application into the Java static field and then frees the temporary
			// local reference.
			set {
				const string __id = "_hostApplication.Landroid/app/Application;";
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue (__id, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
		
		// Metadata.xml XPath field reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtect']/field[@name='IS_FIRST_RUN']"
		[global::Android.Runtime.RegisterAttribute("IS_FIRST_RUN")]
		public const string IsFirstRun = (string) "isFirstRun";
		
		/// <summary>
		/// Class handle for MobileProtect from its member table.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}
		
		/// <summary>
		/// Gives the base class this type's member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get {
				return _members;
			}
		}

		/// <summary>
		/// Dispatch properties for the base class, resolved from the MobileProtect member table.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override IntPtr ThresholdClass {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Advanced)]
		protected override global::System.Type ThresholdType {
			get {
				return _members.ManagedPeerType;
			}
		}

		/// <summary>
		/// Protected so that subclasses and the runtime can wrap an existing Java reference.
		/// </summary>
		protected MobileProtect (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
		
		/// <summary>
		/// Bound to the MobileProtect Java class path; the static fields, the constructor and Init
		/// all resolve through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/obdeza/mobileprotect/MobileProtect", typeof (MobileProtect));
		
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtect']/constructor[@name='MobileProtect' and count(parameter)=0]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		public unsafe MobileProtect () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The descriptor is for a constructor with no parameters.
			const string __id = "()V";
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;
			
				// The runtime type is passed so that a managed subclass gets a matching Java
				// instance.
				var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
				// The handle is set before the Java constructor finishes, so any callback during
				// construction finds this peer.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
		
		// Metadata.xml XPath method reference: path="/api/package[@name='com.obdeza.mobileprotect']/class[@name='MobileProtect']/method[@name='init' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='int']]"
		[global::Android.Runtime.RegisterAttribute ("init", "(Landroid/app/Application;I)V", "")]
		public static unsafe void Init (global::Android.App.Application hostApplication, int mobileProtectXmlConfigResId)
		{
			// The descriptor reads as an android.app.Application and a Java int in, with a void
			// return.
			const string __id = "init.(Landroid/app/Application;I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// A null application is passed as a zero handle. Otherwise the existing peer
				// handle is used directly, so no new local reference is made and none is deleted
				// afterwards.
				__args [0] = new JniArgumentValue (hostApplication == null ? IntPtr.Zero : ((global::Java.Lang.Object) hostApplication).Handle);
				// The resource id is a primitive passed by value.
				__args [1] = new JniArgumentValue (mobileProtectXmlConfigResId);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps the application peer reachable until the Java call returns, because only
				// its raw handle was passed.
				global::System.GC.KeepAlive (hostApplication);
			}
		}
		
	}
}
