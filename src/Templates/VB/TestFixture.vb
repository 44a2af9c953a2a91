' Template for a csUnit test fixture whose bracketed output markers become namespace and project
' names.
Imports System
Imports csUnit

Namespace [!output SAFE_NAMESPACE_NAME]

    ' Tests of [!output SAFE_PROJECT_NAME].
    <TestFixture()> _
    Public Class TestFixture

        ''' <summary>
        ''' With an empty body and no assertions, this test always passes.
        ''' </summary>
        <Test()> _
        Public Sub TestMethod()
        End Sub

    End Class

End Namespace
