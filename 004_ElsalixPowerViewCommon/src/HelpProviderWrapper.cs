/*
 * Gives callers an IHelpProviderWrapper they can call ShowHelp on without checking whether a help
 * file is set: CreateFrom returns a do-nothing DummyHelpProviderWrapper when HelpNamespace is null
 * or empty, and otherwise a wrapper that opens the help file with a private form as parent.
 */
using System;
using System.Windows.Forms;

namespace Elsalix.PowerView.Common
{
    public class HelpProviderWrapper : IHelpProviderWrapper, IDisposable
    {
        private readonly Form _frm;
        private readonly HelpProvider _helpProvider;

        public static IHelpProviderWrapper CreateFrom(HelpProvider helpProvider)
        {
            if (string.IsNullOrEmpty(helpProvider.HelpNamespace))
                return new DummyHelpProviderWrapper();
            return new HelpProviderWrapper(helpProvider);
        }

        protected virtual Form GetParentForm() { return new Form(); }

        private HelpProviderWrapper(HelpProvider helpProvider)
        {
            _helpProvider = helpProvider;
            _frm = GetParentForm();
            // The form comes from the virtual GetParentForm during construction and lives until
            // Dispose.
            _helpProvider.SetShowHelp(_frm, true);
        }

        public void ShowHelp()
        {
            Help.ShowHelp(_frm, _helpProvider.HelpNamespace);
        }

        public void ShowHelp(HelpNavigator navigator)
        {
            Help.ShowHelp(_frm, _helpProvider.HelpNamespace, navigator, "");
        }

        public void Dispose() { Dispose(true); }
        private void Dispose(bool disposing)
        {
            // Disposes the HelpProvider passed to CreateFrom as well as its own form, so the
            // caller must not keep using that provider; any exception during disposal is
            // swallowed.
            try
            {
                _helpProvider.Dispose();
                _frm.Dispose();
            }
            catch { }
        }
    }

    public class DummyHelpProviderWrapper : IHelpProviderWrapper, IDisposable
    {
        public void ShowHelp()
        {
            // nothing to do
        }

        public void ShowHelp(HelpNavigator navigator)
        {
            // nothing to do
        }

        public void Dispose() { }
    }

}
