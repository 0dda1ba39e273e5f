/*
 * Wraps a Java preferences object for managed code through JNI. The static Get(context) call
 * obtains an instance, and each instance member then invokes the matching Java method on that
 * object. It finds the method by a name-plus-signature key in the shared _members table. Arguments
 * become JNI values: null becomes a zero handle, and strings and lists become local references
 * that are released after the call. Results are wrapped back into managed objects. Each virtual
 * member also has a cached static delegate and an n_ callback, so Java can call back into a
 * managed subclass override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace EvviRa.Preferences
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']"
	[global::Android.Runtime.Register ("com/evvira/preferences/EvviRaPreferences", DoNotGenerateAcw=true)]
	public class EvviRaPreferences : global::Java.Lang.Object
	{
		/// <summary>
		/// Binds this managed type to the Java class name given here and holds the table of method
		/// IDs that every member below looks up by its __id key, so both the class name and the
		/// keys must match the Java side exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evvira/preferences/EvviRaPreferences", typeof (EvviRaPreferences));

		/// <summary>
		/// Handle of the Java class reference held by _members, exposed internally for code that
		/// needs the raw class handle.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object the same member table, so base-class calls resolve
		/// against this Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the Java class handle and managed type that the base Java.Lang.Object uses as
		/// the reference point for this binding; both come from _members, so they stay in step with
		/// the registered class name.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance from its handle; transfer says whether the wrapper takes
		/// over the reference. With no public constructor, managed code gets instances from Get or
		/// from wrapped return values.
		/// </summary>
		protected EvviRaPreferences (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached delegate for Java-to-managed calls of isAnnotationCreatorSet; it stays null until
		/// the handler below first runs, and is then reused.
		/// </summary>
		static Delegate cb_isAnnotationCreatorSet;
		/// <summary>
		/// Named as the third argument of the Register attribute on the property, so the runtime
		/// can fetch the callback when a managed subclass overrides the member.
		/// </summary>
		static Delegate GetIsAnnotationCreatorSetHandler ()
		{
			if (cb_isAnnotationCreatorSet == null)
				cb_isAnnotationCreatorSet = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsAnnotationCreatorSet);
			return cb_isAnnotationCreatorSet;
		}

		/// <summary>
		/// Entry point when Java calls the method on an object with a managed override. It finds
		/// the managed wrapper for native__this without taking ownership, because the handle
		/// belongs to the caller's JNI frame, and reads the virtual property.
		/// </summary>
		static bool n_IsAnnotationCreatorSet (IntPtr jnienv, IntPtr native__this)
		{
			return global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).IsAnnotationCreatorSet;
		}

		public virtual unsafe bool IsAnnotationCreatorSet {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='isAnnotationCreatorSet' and count(parameter)=0]"
			[Register ("isAnnotationCreatorSet", "()Z", "GetIsAnnotationCreatorSetHandler")]
			get {
				// Key of method name plus JNI signature: "()Z" means no parameters returning
				// boolean, and it must match the Java declaration or the lookup fails.
				const string __id = "isAnnotationCreatorSet.()Z";
			
				
				try {
					// Null is passed as the argument pointer because the method takes no
					// parameters.
					return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

		static Delegate cb_getLastAnnotationTools;
		static Delegate GetGetLastAnnotationToolsHandler ()
		{
			if (cb_getLastAnnotationTools == null)
				cb_getLastAnnotationTools = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetLastAnnotationTools);
			return cb_getLastAnnotationTools;
		}

		/// <summary>
		/// Converts the managed list from the property into a new local JNI reference that Java
		/// receives as the return value.
		/// </summary>
		static IntPtr n_GetLastAnnotationTools (IntPtr jnienv, IntPtr native__this)
		{
			return global::Android.Runtime.JavaList<global::Android.Util.Pair>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).LastAnnotationTools);
		}

		public virtual unsafe global::System.Collections.Generic.IList<global::Android.Util.Pair> LastAnnotationTools {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='getLastAnnotationTools' and count(parameter)=0]"
			[Register ("getLastAnnotationTools", "()Ljava/util/List;", "GetGetLastAnnotationToolsHandler")]
			get {
				const string __id = "getLastAnnotationTools.()Ljava/util/List;";
			
				
				try {
					// The returned list reference is handed over with TransferLocalRef, so the
					// wrapper owns and releases it. The result is a list of Pair wrappers backed
					// by the Java list.
					return global::Android.Runtime.JavaList<global::Android.Util.Pair>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		static Delegate cb_getRecentlyUsedColors;
		static Delegate GetGetRecentlyUsedColorsHandler ()
		{
			if (cb_getRecentlyUsedColors == null)
				cb_getRecentlyUsedColors = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetRecentlyUsedColors);
			return cb_getRecentlyUsedColors;
		}

		static IntPtr n_GetRecentlyUsedColors (IntPtr jnienv, IntPtr native__this)
		{
			// Same return path as LastAnnotationTools, here with a list of Integer.
			return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).RecentlyUsedColors);
		}

		static Delegate cb_setRecentlyUsedColors_Ljava_util_List_;
		static Delegate GetSetRecentlyUsedColors_Ljava_util_List_Handler ()
		{
			if (cb_setRecentlyUsedColors_Ljava_util_List_ == null)
				cb_setRecentlyUsedColors_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetRecentlyUsedColors_Ljava_util_List_);
			return cb_setRecentlyUsedColors_Ljava_util_List_;
		}

		/// <summary>
		/// Called from Java's setRecentlyUsedColors when a managed subclass overrides the setter.
		/// The incoming list is wrapped without taking ownership and then assigned through the
		/// virtual setter.
		/// </summary>
		static void n_SetRecentlyUsedColors_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_recentlyUsedColors)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Java.Lang.Integer> value = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (native_recentlyUsedColors, JniHandleOwnership.DoNotTransfer);
			__this.RecentlyUsedColors = value;
		}

		public virtual unsafe global::System.Collections.Generic.IList<global::Java.Lang.Integer> RecentlyUsedColors {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='getRecentlyUsedColors' and count(parameter)=0]"
			[Register ("getRecentlyUsedColors", "()Ljava/util/List;", "GetGetRecentlyUsedColorsHandler")]
			get {
				const string __id = "getRecentlyUsedColors.()Ljava/util/List;";
			
				
				try {
					return global::Android.Runtime.JavaList<global::Java.Lang.Integer>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='setRecentlyUsedColors' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;java.lang.Integer&gt;']]"
			[Register ("setRecentlyUsedColors", "(Ljava/util/List;)V", "GetSetRecentlyUsedColors_Ljava_util_List_Handler")]
			set {
				const string __id = "setRecentlyUsedColors.(Ljava/util/List;)V";
			
				// Makes a local JNI reference for the managed list before the call. It is created
				// outside the try, and the finally releases it once the call returns or throws.
				IntPtr native_recentlyUsedColors = global::Android.Runtime.JavaList<global::Java.Lang.Integer>.ToLocalJniHandle (value);			
				try {
					// One JNI argument slot on the stack, filled with the list reference:
					// "(Ljava/util/List;)V" takes one List and returns nothing.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_recentlyUsedColors);
					_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				} finally {
					// Deletes the local reference so repeated sets do not pile up local references
					// in the current JNI frame.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_recentlyUsedColors);
					// Keeps the managed list reachable until after the Java call, so it cannot be
					// collected while Java may still be reading through its handle.
					global::System.GC.KeepAlive (value);
				}
			}
		}

		static Delegate cb_clearPreferences;
		static Delegate GetClearPreferencesHandler ()
		{
			if (cb_clearPreferences == null)
				cb_clearPreferences = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearPreferences);
			return cb_clearPreferences;
		}

		/// <summary>
		/// Java-to-managed path for clearPreferences: resolves the wrapper for native__this and
		/// calls the virtual ClearPreferences, so a managed override runs.
		/// </summary>
		static void n_ClearPreferences (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ClearPreferences ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='clearPreferences' and count(parameter)=0]"
		[Register ("clearPreferences", "()V", "GetClearPreferencesHandler")]
		public virtual unsafe void ClearPreferences ()
		{
			// Calls the Java clearPreferences with no arguments. Whatever it clears is decided on
			// the Java side.
			const string __id = "clearPreferences.()V";
		
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='get' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("get", "(Landroid/content/Context;)Lcom/evvira/preferences/EvviRaPreferences;", "")]
		public static unsafe global::EvviRa.Preferences.EvviRaPreferences Get (global::Android.Content.Context context)
		{
			// A static method, so it goes through StaticMethods with no instance. The signature
			// takes a Context and returns this class.
			const string __id = "get.(Landroid/content/Context;)Lcom/evvira/preferences/EvviRaPreferences;";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed as a zero handle rather than rejected here; what Java
				// does with it is up to the Java method.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// The returned local reference is wrapped with TransferLocalRef, so the managed
				// wrapper owns it.
				global::EvviRa.Preferences.EvviRaPreferences __ret = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (_members.StaticMethods.InvokeObjectMethod (__id, __args).Handle, JniHandleOwnership.TransferLocalRef);
				// Keeps the context alive until the static call has returned, so its Java peer is
				// not collected mid-call.
				if (context != null) GC.KeepAlive (context);
				return __ret;
			} finally {
			}
		}

		static Delegate cb_getAnnotationCreator_Ljava_lang_String_;
		static Delegate GetGetAnnotationCreator_Ljava_lang_String_Handler ()
		{
			if (cb_getAnnotationCreator_Ljava_lang_String_ == null)
				cb_getAnnotationCreator_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_GetAnnotationCreator_Ljava_lang_String_);
			return cb_getAnnotationCreator_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for getAnnotationCreator. It reads the incoming Java string without
		/// taking ownership, calls the virtual managed method, and returns its result to Java as a
		/// new local string reference.
		/// </summary>
		static IntPtr n_GetAnnotationCreator_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_defaultCreator)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string defaultCreator = global::Android.Runtime.JNIEnv.GetString (native_defaultCreator, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.NewString (__this.GetAnnotationCreator (defaultCreator));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='getAnnotationCreator' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("getAnnotationCreator", "(Ljava/lang/String;)Ljava/lang/String;", "GetGetAnnotationCreator_Ljava_lang_String_Handler")]
		public virtual unsafe string GetAnnotationCreator (string defaultCreator)
		{
			// "(Ljava/lang/String;)Ljava/lang/String;" takes one String and returns a String.
			const string __id = "getAnnotationCreator.(Ljava/lang/String;)Ljava/lang/String;";
			// Creates a local Java string for the argument before the try, so the finally can
			// always release it.
			IntPtr native_defaultCreator = global::Android.Runtime.JNIEnv.NewString (defaultCreator);			
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_defaultCreator);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// Converts the returned Java string to a managed string and releases the returned
				// local reference through TransferLocalRef.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Releases the argument string in the finally, even when the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_defaultCreator);
			}
		}

		static Delegate cb_getLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_;
		static Delegate GetGetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_Handler ()
		{
			if (cb_getLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_ == null)
				cb_getLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, IntPtr>) n_GetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_);
			return cb_getLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_;
		}

		/// <summary>
		/// Java-to-managed path for getLastToolbarPosition. Both arguments are wrapped without
		/// ownership, and the managed result is returned to Java as a new local reference.
		/// </summary>
		static IntPtr n_GetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contextualToolbar, IntPtr native_defaultPosition)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.Toolbar.ContextualToolbar contextualToolbar = global::Java.Lang.Object.GetObject<global::EvviRa.UI.Toolbar.ContextualToolbar> (native_contextualToolbar, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position defaultPosition = global::Java.Lang.Object.GetObject<global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position> (native_defaultPosition, JniHandleOwnership.DoNotTransfer);
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetLastToolbarPosition (contextualToolbar, defaultPosition));
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='getLastToolbarPosition' and count(parameter)=2 and parameter[1][@type='com.evvira.ui.toolbar.ContextualToolbar'] and parameter[2][@type='com.evvira.ui.toolbar.ToolbarCoordinatorLayout.LayoutParams.Position']]"
		[Register ("getLastToolbarPosition", "(Lcom/evvira/ui/toolbar/ContextualToolbar;Lcom/evvira/ui/toolbar/ToolbarCoordinatorLayout$LayoutParams$Position;)Lcom/evvira/ui/toolbar/ToolbarCoordinatorLayout$LayoutParams$Position;", "GetGetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_Handler")]
		public virtual unsafe global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position GetLastToolbarPosition (global::EvviRa.UI.Toolbar.ContextualToolbar contextualToolbar, global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position defaultPosition)
		{
			// "$" marks nested Java classes, so Position is nested in LayoutParams, which is
			// nested in ToolbarCoordinatorLayout. Both parameter types and the return type must
			// match the Java declaration.
			const string __id = "getLastToolbarPosition.(Lcom/evvira/ui/toolbar/ContextualToolbar;Lcom/evvira/ui/toolbar/ToolbarCoordinatorLayout$LayoutParams$Position;)Lcom/evvira/ui/toolbar/ToolbarCoordinatorLayout$LayoutParams$Position;";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Each argument is cast to Java.Lang.Object for its Handle, and a null argument
				// becomes a zero handle.
				__args [0] = new JniArgumentValue ((contextualToolbar == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextualToolbar).Handle);
				__args [1] = new JniArgumentValue ((defaultPosition == null) ? IntPtr.Zero : ((global::Java.Lang.Object) defaultPosition).Handle);
				// Wraps the returned Position and takes ownership of its local reference.
				var __rm = global::Java.Lang.Object.GetObject<global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
				// Both arguments are kept alive past the call so their Java peers stay valid while
				// Java uses them.
				if (contextualToolbar != null) GC.KeepAlive (contextualToolbar);
				if (defaultPosition != null) GC.KeepAlive (defaultPosition);
				return __rm;
			} finally {
			}
		}

		static Delegate cb_resetAnnotationCreator;
		static Delegate GetResetAnnotationCreatorHandler ()
		{
			if (cb_resetAnnotationCreator == null)
				cb_resetAnnotationCreator = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ResetAnnotationCreator);
			return cb_resetAnnotationCreator;
		}

		/// <summary>
		/// Java-to-managed path for resetAnnotationCreator, dispatching to the virtual managed
		/// method.
		/// </summary>
		static void n_ResetAnnotationCreator (IntPtr jnienv, IntPtr native__this)
		{
			global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer).ResetAnnotationCreator ();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='resetAnnotationCreator' and count(parameter)=0]"
		[Register ("resetAnnotationCreator", "()V", "GetResetAnnotationCreatorHandler")]
		public virtual unsafe void ResetAnnotationCreator ()
		{
			// Calls the Java method with no arguments and nothing to return.
			const string __id = "resetAnnotationCreator.()V";
		
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		static Delegate cb_setAnnotationCreator_Ljava_lang_String_;
		static Delegate GetSetAnnotationCreator_Ljava_lang_String_Handler ()
		{
			if (cb_setAnnotationCreator_Ljava_lang_String_ == null)
				cb_setAnnotationCreator_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetAnnotationCreator_Ljava_lang_String_);
			return cb_setAnnotationCreator_Ljava_lang_String_;
		}

		/// <summary>
		/// Java-to-managed path for setAnnotationCreator: converts the Java string argument without
		/// taking ownership, then calls the virtual managed setter.
		/// </summary>
		static void n_SetAnnotationCreator_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_creator)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string creator = global::Android.Runtime.JNIEnv.GetString (native_creator, JniHandleOwnership.DoNotTransfer);
			__this.SetAnnotationCreator (creator);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='setAnnotationCreator' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("setAnnotationCreator", "(Ljava/lang/String;)V", "GetSetAnnotationCreator_Ljava_lang_String_Handler")]
		public virtual unsafe void SetAnnotationCreator (string creator)
		{
			const string __id = "setAnnotationCreator.(Ljava/lang/String;)V";
			// Converts the managed creator string to a local Java string before the try, so the
			// finally can always release it.
			IntPtr native_creator = global::Android.Runtime.JNIEnv.NewString (creator);			
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_creator);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the argument string whether or not the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_creator);
			}
		}

		static Delegate cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_;
		static Delegate GetSetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Handler ()
		{
			if (cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_ == null)
				cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_);
			return cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_;
		}

		/// <summary>
		/// Java-to-managed path for the one-argument setLastAnnotationTool. Because the two
		/// overloads have different callbacks and delegates, each dispatches to its own managed
		/// overload.
		/// </summary>
		static void n_SetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tool)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.SpecialMode.Controller.AnnotationTool tool = global::Java.Lang.Object.GetObject<global::EvviRa.UI.SpecialMode.Controller.AnnotationTool> (native_tool, JniHandleOwnership.DoNotTransfer);
			__this.SetLastAnnotationTool (tool);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='setLastAnnotationTool' and count(parameter)=1 and parameter[1][@type='com.evvira.ui.special_mode.controller.AnnotationTool']]"
		[Register ("setLastAnnotationTool", "(Lcom/evvira/ui/special_mode/controller/AnnotationTool;)V", "GetSetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Handler")]
		public virtual unsafe void SetLastAnnotationTool (global::EvviRa.UI.SpecialMode.Controller.AnnotationTool tool)
		{
			// One-parameter overload. Its key differs from the two-parameter overload only in the
			// signature part, which keeps the two lookups apart.
			const string __id = "setLastAnnotationTool.(Lcom/evvira/ui/special_mode/controller/AnnotationTool;)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null tool is passed as a zero handle.
				__args [0] = new JniArgumentValue ((tool == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tool).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				// Keeps the tool wrapper alive until Java has returned.
				if (tool != null) GC.KeepAlive (tool);
			} finally {
			}
		}

		static Delegate cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_;
		static Delegate GetSetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_Handler ()
		{
			if (cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_ == null)
				cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_);
			return cb_setLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_;
		}

		/// <summary>
		/// Java-to-managed path for the two-argument overload. The tool and the variant are both
		/// wrapped without ownership before the managed overload is called.
		/// </summary>
		static void n_SetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_ (IntPtr jnienv, IntPtr native__this, IntPtr native_tool, IntPtr native_toolVariant)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.SpecialMode.Controller.AnnotationTool tool = global::Java.Lang.Object.GetObject<global::EvviRa.UI.SpecialMode.Controller.AnnotationTool> (native_tool, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.SpecialMode.Controller.AnnotationToolVariant toolVariant = global::Java.Lang.Object.GetObject<global::EvviRa.UI.SpecialMode.Controller.AnnotationToolVariant> (native_toolVariant, JniHandleOwnership.DoNotTransfer);
			__this.SetLastAnnotationTool (tool, toolVariant);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='setLastAnnotationTool' and count(parameter)=2 and parameter[1][@type='com.evvira.ui.special_mode.controller.AnnotationTool'] and parameter[2][@type='com.evvira.ui.special_mode.controller.AnnotationToolVariant']]"
		[Register ("setLastAnnotationTool", "(Lcom/evvira/ui/special_mode/controller/AnnotationTool;Lcom/evvira/ui/special_mode/controller/AnnotationToolVariant;)V", "GetSetLastAnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationTool_Lcom_evvira_ui_special_mode_controller_AnnotationToolVariant_Handler")]
		public virtual unsafe void SetLastAnnotationTool (global::EvviRa.UI.SpecialMode.Controller.AnnotationTool tool, global::EvviRa.UI.SpecialMode.Controller.AnnotationToolVariant toolVariant)
		{
			// Two-parameter overload taking a tool and a variant. Both parameter types appear in
			// the key.
			const string __id = "setLastAnnotationTool.(Lcom/evvira/ui/special_mode/controller/AnnotationTool;Lcom/evvira/ui/special_mode/controller/AnnotationToolVariant;)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((tool == null) ? IntPtr.Zero : ((global::Java.Lang.Object) tool).Handle);
				// Uses the variant's Handle directly without the cast applied to the tool; a null
				// variant still becomes a zero handle.
				__args [1] = new JniArgumentValue ((toolVariant == null) ? IntPtr.Zero : toolVariant.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				if (tool != null) GC.KeepAlive (tool);
				// Both arguments are kept alive past the call so their handles stay valid for its
				// whole duration.
				if (toolVariant != null) GC.KeepAlive (toolVariant);
			} finally {
			}
		}

		static Delegate cb_setLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_;
		static Delegate GetSetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_Handler ()
		{
			if (cb_setLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_ == null)
				cb_setLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_);
			return cb_setLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_;
		}

		/// <summary>
		/// Java-to-managed path for setLastToolbarPosition. The toolbar and the position are
		/// wrapped without ownership, then passed to the virtual managed method.
		/// </summary>
		static void n_SetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_ (IntPtr jnienv, IntPtr native__this, IntPtr native_contextualToolbar, IntPtr native_position)
		{
			global::EvviRa.Preferences.EvviRaPreferences __this = global::Java.Lang.Object.GetObject<global::EvviRa.Preferences.EvviRaPreferences> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.Toolbar.ContextualToolbar contextualToolbar = global::Java.Lang.Object.GetObject<global::EvviRa.UI.Toolbar.ContextualToolbar> (native_contextualToolbar, JniHandleOwnership.DoNotTransfer);
			global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position position = global::Java.Lang.Object.GetObject<global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position> (native_position, JniHandleOwnership.DoNotTransfer);
			__this.SetLastToolbarPosition (contextualToolbar, position);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.preferences']/class[@name='EvviRaPreferences']/method[@name='setLastToolbarPosition' and count(parameter)=2 and parameter[1][@type='com.evvira.ui.toolbar.ContextualToolbar'] and parameter[2][@type='com.evvira.ui.toolbar.ToolbarCoordinatorLayout.LayoutParams.Position']]"
		[Register ("setLastToolbarPosition", "(Lcom/evvira/ui/toolbar/ContextualToolbar;Lcom/evvira/ui/toolbar/ToolbarCoordinatorLayout$LayoutParams$Position;)V", "GetSetLastToolbarPosition_Lcom_evvira_ui_toolbar_ContextualToolbar_Lcom_evvira_ui_toolbar_ToolbarCoordinatorLayout_LayoutParams_Position_Handler")]
		public virtual unsafe void SetLastToolbarPosition (global::EvviRa.UI.Toolbar.ContextualToolbar contextualToolbar, global::EvviRa.UI.Toolbar.ToolbarCoordinatorLayout.LayoutParams.Position position)
		{
			// Same parameter types as getLastToolbarPosition, but returns nothing, as the trailing
			// "V" in the signature shows.
			const string __id = "setLastToolbarPosition.(Lcom/evvira/ui/toolbar/ContextualToolbar;Lcom/evvira/ui/toolbar/ToolbarCoordinatorLayout$LayoutParams$Position;)V";
		
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((contextualToolbar == null) ? IntPtr.Zero : ((global::Java.Lang.Object) contextualToolbar).Handle);
				// A null position is sent as a zero handle; what Java does with it is decided on
				// the Java side.
				__args [1] = new JniArgumentValue ((position == null) ? IntPtr.Zero : ((global::Java.Lang.Object) position).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
				if (contextualToolbar != null) GC.KeepAlive (contextualToolbar);
				// The position wrapper, like the toolbar above it, is kept reachable until the
				// Java call has completed.
				if (position != null) GC.KeepAlive (position);
			} finally {
			}
		}

	}
}
