/*
 * Hosts a COM ActiveX control, identified by the class id given to the base constructor, as a
 * Windows Forms control. Once AxHost creates the control, it calls AttachInterfaces, which stores
 * the control's IOpenGLSV interface in ocx. Every property and method first checks ocx and, when
 * it is null, throws InvalidActiveXStateException with its own name and call kind. Otherwise it
 * forwards the call unchanged, so none of these members work until the control is created and
 * attached.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using OpenGLAttrib;

namespace AxOpenGLAttrib
{
    [AxHost.ClsidAttribute("{784b6a6b-1e70-4d00-b1ae-88d99ee139d7}")]
    [DesignTimeVisible(true)]
    public class AxCOpenGLSV : AxHost
    {
		/// <summary>
		/// Set only by AttachInterfaces, and null until then or if attaching fails.
		/// </summary>
		private IOpenGLSV ocx;

		/// <summary>
		/// AxHost creates the ActiveX control from this class id, which matches the one in
		/// ClsidAttribute.
		/// </summary>
		public AxCOpenGLSV()
			: base("784b6a6b-1e70-4d00-b1ae-88d99ee139d7")
		{
		}
		
        /// <summary>
        /// -518 is the standard COM dispatch id for a caption property. Hidden keeps the designer
        /// from writing this value into generated code.
        /// </summary>
        [DispId(-518)]
		[System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string Caption
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.Caption;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.Caption = value;
			}
		}
		
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(1)]
		public virtual string XMLFile
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("XMLFile", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.XMLFile;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("XMLFile", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.XMLFile = value;
			}
		}
		
		/// <summary>
		/// nCount is passed by reference straight to the control, so any value the control assigns
		/// comes back to the caller.
		/// </summary>
		public virtual void GetCount(ref int nCount)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("GetCount", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.GetCount(ref nCount);
		}
		
		public virtual void SetEyePos(float x, float y, float z)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("SetEyePos", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.SetEyePos(x, y, z);
		}
		
		public virtual void ReloadXML()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ReloadXML", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ReloadXML();
		}
		
		public virtual void Stop()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Stop", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Stop();
		}
		
		public virtual void Play()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Play", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.Play();
		}
		
		#region ActiveX 初始化。
		
		protected override void AttachInterfaces()
		{
			// If GetOcx or the cast fails, the exception is caught and ocx stays null, so later
			// calls throw InvalidActiveXStateException.
			try
			{
				ocx = (IOpenGLSV)GetOcx();
			}
			catch (System.Exception)
			{
			}
		}

		#endregion
	}
}
