/*
 * Lets managed code hold and call a Java object of the abstract controller class by wrapping its
 * JNI handle in a concrete managed subclass. A shared member table, keyed by the Java class name,
 * serves both the peer-member lookup and the threshold type, and the property call goes through it
 * to Java.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace EvviRa.UI.Inspector.Annotation {

	[global::Android.Runtime.RegisterAttribute ("com/evvira/ui/inspector/annotation/AbstractAnnotationInspectorController", DoNotGenerateAcw=true)]
	internal class AbstractAnnotationInspectorControllerInvoker : AbstractAnnotationInspectorController {
		/// <summary>
		/// Static, so one lookup table for the Java class is shared by every wrapper instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/evvira/ui/inspector/annotation/AbstractAnnotationInspectorController", typeof (AbstractAnnotationInspectorControllerInvoker));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.evvira.ui.inspector.annotation']/class[@name='AbstractAnnotationInspectorController']/method[@name='hasAnnotationInspector' and count(parameter)=0]"
		public unsafe override bool HasAnnotationInspector {
			[global::Android.Runtime.Register ("hasAnnotationInspector", "()Z", "GetHasAnnotationInspectorHandler")]
			get {
				const string __id = "hasAnnotationInspector.()Z";
				// The "()Z" signature means no parameters and a boolean result, so the argument
				// list is null; the call dispatches virtually to the Java object's own
				// implementation.
				return _members.InstanceMethods.InvokeAbstractBooleanMethod (__id, this, null);
			}
		}
		
		/// <summary>
		/// The handle must already refer to a live Java object; transfer tells the base class how
		/// to treat ownership of that reference.
		/// </summary>
		public AbstractAnnotationInspectorControllerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}
	}
	
}
