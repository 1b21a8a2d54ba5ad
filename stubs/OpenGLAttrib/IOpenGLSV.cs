// Stand-in for the interop type of the OpenGLAttrib ActiveX control (the OpenGL view of the
// Simple Viewer). It declares only the members AxCOpenGLSV calls; on Windows the registered
// control implements them and AxHost hands the control in through GetOcx().
namespace OpenGLAttrib
{
	public interface IOpenGLSV
	{
		string Caption { get; set; }
		string XMLFile { get; set; }
		void GetCount(ref int nCount);
		void SetEyePos(float x, float y, float z);
		void ReloadXML();
		void Stop();
		void Play();
	}
}
