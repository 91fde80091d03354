namespace RalmeRiaInstaller.My
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [System.CodeDom.Compiler.GeneratedCode("MyTemplate", "11.0.0.0")]
    [Microsoft.VisualBasic.HideModuleName()]
    sealed class MyProject
    {
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [System.Runtime.InteropServices.ComVisible(false)]
        internal sealed class ThreadSafeObjectProvider<T>
            where T : new()
        {
            [System.ThreadStatic()]
            private static T m_ThreadStaticValue;
            internal T GetInstance
            {
                [System.Diagnostics.DebuggerHidden()]
                get
                {
                    if ((object)m_ThreadStaticValue == null)
                    {
                        m_ThreadStaticValue = new T();
                    }
                    return m_ThreadStaticValue;
                }
            }

            [System.Diagnostics.DebuggerHidden()]
            [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
            public ThreadSafeObjectProvider()
            {
            }
        }
    }
}
