/*
 * Shows a chosen record in a fixed-height text box with search, new and update buttons beside it.
 * The text box ignores typing: F4 or the search button opens a list window from WindowManager, and
 * the new button opens an edit form from WindowsInstance.Forms. Either window returns its pick
 * through SetContext, which stores it, notifies OnContextChanged and moves focus on. The list
 * window is cached per box and reused until it is discarded, and a static registry of live boxes
 * lets ResetCachedViews discard every cached window at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Interfaces.Control;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.View;
using System.Reflection;
using Control = System.Windows.Forms.Control;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace TelsaLor.Client.BasePresentation.Controls
{
    [Designer(typeof(FixedHeightUserControlDesigner))]
    public partial class SearchBoxInline : BaseControl, IInnerErrorControlHandler
    {
        /// <summary>
        /// Height in pixels enforced by the constructor and OnSizeChanged, matching the 20-pixel
        /// text box and buttons from the designer.
        /// </summary>
        private const int FIXED_HEIGHT = 20;                

        private object _objectContext;
        /// <summary>
        /// Cached list window reused by CallWindows; cleared when TargetListValue changes or the
        /// update button runs, so the next search builds a fresh one.
        /// </summary>
        private BaseForm _trackingWindow;
        private object _targetListValue;
        private bool _isSecondarySelector;
        
        public delegate void ContextChanged(object selectedObject);
        /// <summary>
        /// Invoked by SetContext right after ObjectContext is set, with the same object, which may
        /// be null.
        /// </summary>
        public ContextChanged OnContextChanged;

        /// <summary>
        /// Every live instance, added in the constructor and removed in Dispose, so
        /// ResetCachedViews can reach them all.
        /// </summary>
        private static readonly List<SearchBoxInline> currentLists = new List<SearchBoxInline>();
        private static readonly object currentListsLock = new object();

        /// <summary>
        /// Drops each registered box's cached list window, so its next search fetches a new one.
        /// </summary>
        public static void ResetCachedViews()
        {
            foreach (SearchBoxInline sb in currentLists)
                sb.ResetCachedList();
        }

        public ListWindowsEnum TargetListWindows { get; set; }

        public FormWindowsEnum TargetFormWindows { get; set; }

        /// <summary>
        /// Name of a public property on the list window or edit form that receives TargetListValue
        /// by reflection; if no such property exists, the value is not passed.
        /// </summary>
        public string TargetListPropertyName { get; set; }

        public object TargetListValue
        {
            get => _targetListValue;
            set
            {
                _targetListValue = value;
                // Forgets the cached window without closing it, so the next search configures a
                // new window with this value.
                _trackingWindow = null;

                EnableBySecondaryRules();
            }
        }


        public object ObjectContext
        {
            get => _objectContext;
            set
            {
                _objectContext = value;

                if (_objectContext != null)
                    txtLabel.Text = _objectContext.ToString();
                else
                    txtLabel.Text = string.Empty;
            }
        }

		public int MaxLength
		{
			get => txtLabel.Properties.MaxLength;
            set => txtLabel.Properties.MaxLength = value;
        }

		public string BindingProperty { get; set; }

		public bool Enabled
		{
			get => txtLabel.Enabled;
            set 
            {
                btnNew.Enabled = btnSearch.Enabled = txtLabel.Enabled = value;
            }
        }

		public bool IsSecondarySelector
		{
			get => _isSecondarySelector;
            set
            {
                _isSecondarySelector = value;
                EnableBySecondaryRules ();
            }
        }

        public SearchBoxInline()
        {
            this.InitializeComponent();
            
            lock (currentListsLock)
                currentLists.Add(this);
            
            Height = FIXED_HEIGHT;            
        }

		/// <summary>
		/// F4 without Alt opens the list, Back or Delete clears the choice, and every other key is
		/// suppressed so the text cannot be typed over.
		/// </summary>
		private void txtLabel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F4 && !e.Alt)
			{
				CallWindows();
			}
			else if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
			{
				ObjectContext = null;

				e.Handled = true;
				e.SuppressKeyPress = true;
			}
            else
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
		}

        private void btnSearch_Click(object sender, EventArgs e)
		{			
			txtLabel.Focus();
			CallWindows();
		}

		private void btnNew_Click(object sender, EventArgs e)
		{			
			txtLabel.Focus();
			CallForms();
		}

		private void btnUpdate_Click(object sender, EventArgs e)
		{			
			txtLabel.Focus();

			// Closes and disposes the cached list window so the next search builds it again; with
			// nothing cached, only focus moves.
			if (_trackingWindow != null)
			{
				_trackingWindow.Close();
				_trackingWindow.Dispose();
				_trackingWindow = null;
			}
		}

		/// <summary>
		/// Registers this box as the form's selection target, passes TargetListValue when a
		/// property name is set, and opens a BaseEditForm empty for a new record.
		/// </summary>
		private void CallForms()
		{
			var form = WindowsInstance.Forms[TargetFormWindows];

			form.SetSelectionTarget(this, true);

			if (!string.IsNullOrEmpty(TargetListPropertyName))
			{
				var prop = form.GetType().GetProperty(TargetListPropertyName);
				prop?.SetValue(form, TargetListValue);
			}

			if (form is BaseEditForm editForm)
				editForm.ShowAndLoadNew();
			else
				form.Show();
		}

		private void EnableBySecondaryRules()
		{
			if (IsSecondarySelector)
			{
				// In secondary mode all three buttons are enabled only while TargetListValue is
				// non-null; outside that mode nothing changes here.
				btnSearch.Enabled = btnNew.Enabled = btnUpdate.Enabled = _targetListValue != null;
			}
		}

		private void ResetCachedList()
		{
			if (_trackingWindow != null || _trackingWindow?.IsDisposed == false)
			{
                _trackingWindow?.Dispose();
				_trackingWindow = null;
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			// Snaps any height back to 20 while leaving width free, e.g. a resize to 300x50
			// becomes 300x20.
			if (Size.Height != FIXED_HEIGHT)
			{
				Size = new Size(Size.Width, FIXED_HEIGHT);
			}
			
			base.OnSizeChanged(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();

                ResetCachedList();
            }


            // Runs whether or not disposing is true, so ResetCachedViews stops reaching this box.
            lock (currentListsLock)
            {
                if (currentLists.Contains(this))
                    currentLists.Remove(this);
            }

            base.Dispose(disposing);
		}

		/// <summary>
		/// Fetches and configures the list window only when none is cached, then shows it every
		/// time, passing the current ObjectContext.
		/// </summary>
		internal virtual void CallWindows(bool insideContainer = false)
		{
			if (_trackingWindow == null)
			{
				_trackingWindow = WindowManager<ListWindowsEnum>.GetListWindow(TargetListWindows);				

				if (!string.IsNullOrEmpty(TargetListPropertyName))
				{
					var prop = _trackingWindow.GetType().GetProperty(TargetListPropertyName);
					prop?.SetValue(_trackingWindow, TargetListValue);
				}
			}

			_trackingWindow.ShowAsTempDialog(this, insideContainer, ObjectContext);
		}

		/// <summary>
		/// Called with the picked record; after notifying listeners it shows BindingProperty's
		/// value instead of ToString when that property exists, then sends Tab to move focus
		/// onward.
		/// </summary>
		internal void SetContext(object selectedObject)
		{
			ObjectContext = selectedObject;

			OnContextChanged?.Invoke(selectedObject);

			if (!string.IsNullOrEmpty(BindingProperty) && ObjectContext != null)
			{
				var prop = ObjectContext.GetType().GetProperty(BindingProperty);
				txtLabel.Text = prop != null
								? prop.GetValue(ObjectContext)?.ToString()
								: ObjectContext.ToString();
			}

			SendKeys.Send("{TAB}");
		}

		#region IInnerErrorControlHandler Members

		/// <summary>
		/// Points error display at the inner text box rather than the whole control.
		/// </summary>
		public Control GetErrorManagerControl()
		{
			return txtLabel;
		}

		#endregion
	}

	/// <summary>
	/// Hides Height from the property grid and allows only moving and horizontal resizing on the
	/// design surface.
	/// </summary>
	public class FixedHeightUserControlDesigner : ControlDesigner
	{
		private static readonly string[] _propsToRemove = new[] { "Height" };

		public override SelectionRules SelectionRules => SelectionRules.Moveable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable;

		protected override void PreFilterProperties(System.Collections.IDictionary properties)
		{
			base.PreFilterProperties(properties);

			foreach (var s in _propsToRemove)
			{
				if (properties.Contains(s))
					properties.Remove(s);
			}
		}
	}
}
