/*
 * Shows short localized information pop-ups. Each public parameterless method reads a message text
 * and the shared "information" label from MainWindow.translatorManager, then passes both to
 * OpenWindowMessage. OpenWindowMessage builds a new WD_Message window, fills in its label and text
 * block, and opens it. Any exception is handed to App.managedError at low priority with the
 * general error code and is not rethrown, so callers carry on as if the message had been shown.
 */
using System;

namespace Product_Configuration_Tool
{
    public class Information
    {
        /// <summary>
        /// Holds only the most recently created window; each OpenWindowMessage call overwrites it.
        /// </summary>
        private Windows.WD_Message windowsMessage;
        public Information()
        {

        }

        /// <summary>
        /// content becomes the window's LA_TitleTransfertDiagnostic label and message becomes the
        /// TB_Title text, so callers pass the heading first and the body second.
        /// </summary>
        public void OpenWindowMessage(string content, string message)
        {
            try
            {

                // A new window is created on every call, so two calls in a row produce two
                // separate window instances.
                windowsMessage = new Windows.WD_Message();
                windowsMessage.LA_TitleTransfertDiagnostic.Content = content;
                windowsMessage.TB_Title.Text = message;
                // Thickness takes (left, top, right, bottom), so the text block is pulled 22 units
                // left and padded 5 above, 10 right and 10 below.
                windowsMessage.TB_Title.Margin = new System.Windows.Thickness(-22, 5, 10, 10); ;
                windowsMessage.OpenWindow();
            }
            catch (Exception ex)
            {
                // Logged rather than rethrown, so a failure to build or open the window never
                // reaches the caller.
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void NbMaxLine()
        {
            try
            {
                // The translator properties are read before OpenWindowMessage runs, so a failure
                // there, such as a null translatorManager, is caught by this method's own catch
                // rather than OpenWindowMessage's.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionNbMaxLine);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void RCNotConnect()
        {
            try
            {
                // Same pattern as NbMaxLine; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionRCNotConnect);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void NotSelectedLine()
        {
            try
            {
                // Same pattern; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionNotSelectedLine);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }       

        public void SaveOk()
        {
            try
            {
                // Same pattern; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionSaveOk);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void SendOk()
        {
            try
            {
                // Same pattern; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionSendOk);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void FirstLineSelected()
        {
            try
            {
                // Same pattern; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionFirstLineSelected);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void LastLineSelected()
        {
            try
            {
                // Same pattern; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionLastLineSelected);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void LoadMap()
        {
            try
            {
                // Same pattern; only the message text differs.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionLoadMap);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }

        public void SendNotOk()
        {
            try
            {
                // The heading is still the "information" label, the same as for SendOk; only the
                // message text tells failure apart from success.
                OpenWindowMessage(MainWindow.translatorManager.translatorManagerLabels.information, MainWindow.translatorManager.translatorManagerMessages.messageAttentionSendNotOk);
            }
            catch (Exception ex)
            {
                App.managedError.Erreur(ManagedError.Priority_error.Priority_Low, ManagedError.Code_error.CodeErreurGenerale, ex);
            }
        }
    }
}
