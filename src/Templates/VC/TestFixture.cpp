#include "StdAfx.h"

using namespace csUnit;

namespace [!output SAFE_NAMESPACE_NAME]
{
	// Tests of [!output SAFE_PROJECT_NAME].
	[TestFixture]
	public __gc class TestFixture
	{
	public:
		[Test]
		void TestMethod()
		{
		}
	};
}
