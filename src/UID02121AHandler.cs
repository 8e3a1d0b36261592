using System.Web;
using System.Web.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// The start: the web host hands each request of UID02121A.ashx to this handler.
	/// </summary>
	public class UID02121AHandler : IHttpHandler
	{
		public bool IsReusable
		{
			get
			{
				return false;
			}
		}

		public void ProcessRequest(HttpContext objHttpContext)
		{
			UID02121AUI objAction = new UID02121AUI();
			objAction.OnInit(objHttpContext);
			objAction.Process();
			objAction.Render(new HtmlTextWriter(objHttpContext.Response.Output));
		}
	}
}
