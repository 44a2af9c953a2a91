using System;
using csUnit;

namespace [!output SAFE_NAMESPACE_NAME]
{
	/// <summary>
	/// Tests of [!output SAFE_PROJECT_NAME].
	/// </summary>
	[TestFixture]
	public class TestFixture
	{
		[Test]
		public void TestMethod()
		{
		}
	}
}
