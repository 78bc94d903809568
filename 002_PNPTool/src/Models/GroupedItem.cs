/*
 * A bindable item holding a caption and a group label, raising PropertyChanged only when a setter
 * receives a different value. The constructor builds both texts from two numbers: (2, 5) gives
 * caption "Item 5 from Group 2" and group "Group 2".
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace PNPTool.Models {
    public class GroupedItem : INotifyPropertyChanged
    {
        private string _caption;
        private string _group;
        public GroupedItem(int group, int item) {
            this.Caption = "Item " + item + " from Group " + group;
            // Written to the field rather than through the setter, so no notification is raised;
            // none could be heard yet during construction anyway.
            this._group = "Group " + group;
        }
        public string Caption {
            get {
                return this._caption;
            }
            set {
                // Strings compare by value here, so assigning equal text raises no notification.
                if (value != this._caption) {
                    this._caption = value;
                    this.OnPropertyChanged("Caption");
                }
            }
        }
        public string Group {
            get {
                return this._group;
            }
            set {
                if (value != this._group) {
                    this._group = value;
                    this.OnPropertyChanged("Group");
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setters pass names explicitly; CallerMemberName only fills the name when a caller
        /// omits it.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
