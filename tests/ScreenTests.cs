using Xunit;

namespace Tests
{
	public class ScreenTests : DbTest
	{
		[Fact]
		public void Open()
		{
			string cPage = Page("ZZLiveBlock=DEMO");
			System.IO.File.WriteAllText("/tmp/page.html", cPage);
			Assert.Contains("B01", cPage);
		}
	}
}
