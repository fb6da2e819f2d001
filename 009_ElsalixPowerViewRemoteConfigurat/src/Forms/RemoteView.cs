/*
 * Provides a generic user control base that binds to one remote data object at a time. Assigning
 * RemoteData tears down the previous object's bindings and handlers before storing the new one,
 * then builds fresh bindings and attaches handlers, including a shared limiter over pairs of
 * NumericUpDown controls supplied by subclasses. Derived views override the virtual hooks to add
 * their own bindings, control pairs and handlers; the base versions create no bindings and pass no
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Elsalix.PowerView.Common;
using Elsalix.PowerView.RemoteConfiguration.Data;
using Elsalix.PowerView.RemoteConfiguration.Forms.PQData;

namespace Elsalix.PowerView.RemoteConfiguration.Forms
{
    public class RemoteView<T> : UserControl
        where T : class
    {
        private System.ComponentModel.IContainer components = null;

        public RemoteView()
        {
            InitializeComponent();
        }

        private T _remoteData = null;
        public T RemoteData
        {
            get { return _remoteData; }
            set
            {
                if (_remoteData == value)
                {
                    return;
                }

                // Bindings are removed before handlers are detached, the reverse of setup order;
                // when null is assigned the old bindings are cleared and Bindings stays as that
                // empty list.
                if (_remoteData != null)
                {
                    RemoveExistingBindings();

                    DetachHandlers(_remoteData);
                }

                _remoteData = value;

                if (_remoteData != null)
                {
                    // CreateBindings runs before AttachHandlers, so an override of AttachHandlers
                    // can already use Bindings.
                    _bindings = CreateBindings();

                    AttachHandlers(_remoteData);
                }
            }
        }

        private List<BindingDataSource> _bindings = null;
        protected List<BindingDataSource> Bindings
        {
            get { return _bindings; }
        }

        protected virtual void RemoveExistingBindings()
        {
            if (_bindings == null || _bindings.Count == 0)
            {
                return;
            }

            foreach (var binding in _bindings)
            {
                binding.Clear();
            }

            _bindings.Clear();
        }

        protected virtual List<BindingDataSource> CreateBindings()
        {
            return new List<BindingDataSource>();
        }

        protected virtual IEnumerable<Range<NumericUpDown>> GetNumericFromToPairs()
        {
            yield break;
        }

        NumericFromToLimiter _minMaxLimiter = new NumericFromToLimiter();
        /// <summary>
        /// An override that skips the base call leaves _minMaxLimiter unattached; the same holds
        /// for DetachHandlers.
        /// </summary>
        protected virtual void AttachHandlers(T remoteData)
        {
            _minMaxLimiter.Attach(GetNumericFromToPairs());
        }

        protected virtual void DetachHandlers(T remoteData)
        {
            _minMaxLimiter.Detach();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RemoteView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "RemoteView";
            this.ResumeLayout(false);

        }
    }

    public class PQRemoteDataView : RemoteView<RemoteData>
    {
    }

    public class RemoteRecorderView : PQRemoteDataView
    {
        public virtual RecorderType RecorderType
        {
            // Throws unless a derived recorder view overrides it to report its own recorder type.
            get { throw new NotSupportedException(); }
        }
    }
}
