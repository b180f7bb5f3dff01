using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MelsaRo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalvaLix.Tests
{
    /// <summary>
    /// Отвечает на окна, как пользователь: таймер WinForms находит открытое окно и нажимает его кнопки.
    /// CopyRoomsDlg: отмечает виды views и нажимает AcceptButton (accept) или CancelButton; окно хода обновления
    /// отменяет, если не accept; любое другое окно (предупреждение) закрывает и считает.
    /// </summary>
    internal sealed class User : IDisposable
    {
        /// <summary>
        /// A 1 ms interval polls the open windows almost continuously while the command runs.
        /// </summary>
        private readonly Timer m_Timer = new Timer { Interval = 1 };
        private readonly HashSet<Form> m_Seen = new HashSet<Form>();
        public int Warnings;

        public User(bool accept = true, params int[] views)
        {
            m_Timer.Tick += delegate
            {
                // m_Seen makes each window handled once, even when it stays open over later ticks.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && m_Seen.Add(f)).ToList())
                {
                    CopyRoomsDlg dlg = form as CopyRoomsDlg;
                    if (dlg != null)
                    {
                        // views are positions in ViewsList.
                        foreach (int index in views)
                            dlg.ViewsList.SetItemChecked(index, true);
                        (accept ? dlg.AcceptButton : dlg.CancelButton).PerformClick();
                    }
                    else if (form is UpdateTableProgress)
                    {
                        // When accepting, the progress window is left to close by itself.
                        if (!accept)
                            form.CancelButton.PerformClick();
                    }
                    else
                    {
                        Warnings++;
                        form.Close();
                    }
                }
            };
            m_Timer.Start();
        }

        public void Dispose() { m_Timer.Dispose(); }
    }
}
