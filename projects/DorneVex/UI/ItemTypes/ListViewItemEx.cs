/*
 * Lets a list view item carry its own accessible name and reports that name to accessibility
 * clients through a helper control. ListViewItemEx stores the name, AccListViewItem copies it when
 * built, and its accessible object returns that copy as Name.
 */
using System;
using System.Windows.Forms;

namespace DorneVex.UI.ItemTypes
{
    public class ListViewItemEx : ListViewItem
    {
        public ListViewItemEx(String text = "") : base(text)
        {
            this.Text = text;
        }

        public String AccessibleName
        {
            get;
            set;
        }
    }

    public class AccListViewItem : Control
    {
        //this AccessibleObject will be called

        private ListViewItemEx ownerItem = null;
        private string accessibleName = "";

        public AccListViewItem(ListViewItemEx item)
        {
            ownerItem = item;
            // The name is copied once here; later changes to the item's AccessibleName do not
            // reach this control.
            this.AccessibleName = item.AccessibleName;

        }

        /// <summary>
        /// WinForms calls this when an accessibility client first asks for the control's accessible
        /// object.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ListViewItemAccessibleObject(this);
        }

        /// <summary>
        /// This property hides Control.AccessibleName instead of overriding it, so setting it does
        /// not change the base accessible name.
        /// </summary>
        public string AccessibleName
        {
            get
            {
                return accessibleName;
            }

            set
            {
                accessibleName = value;
            }
        }
    }


    public class ListViewItemAccessibleObject : Control.ControlAccessibleObject
    {

        private AccListViewItem ownerControl;

        public ListViewItemAccessibleObject(AccListViewItem control) : base(control)
        {
            ownerControl = control;
        }

        /// <summary>
        /// Reads through an AccListViewItem reference, so the hiding property and its stored value
        /// are what get reported.
        /// </summary>
        public override string Name
        {
            get
            {
                return ownerControl.AccessibleName;
            }
        }



    }

}
