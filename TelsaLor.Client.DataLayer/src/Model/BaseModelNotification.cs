/*
 * Shared base for the model entities: it raises PropertyChanged for bindings, keeps a creation and
 * a last-update timestamp, and carries an unmapped IsNew flag. UpdateUpdateDate stamps both dates.
 * SetAsNew clears the creation date, so the next stamp treats the entity as freshly created.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TelsaLor.Client.DataLayer.Model
{
    public abstract class BaseModelNotification : INotifyPropertyChanged, IHasStatusNew
    {
        [NotMapped]
        public bool IsNew { get; set; }

        private DateTime _updateDate;
        public DateTime UpdateDate
        {
            get { return _updateDate; }
            private set
            {
                _updateDate = value;
                OnPropertyChanged("UpdateDate");
            }
        }

        private DateTime? _createDate;
        [Required]
        public DateTime? CreateDate
        {
            get { return _createDate; }
            private set
            {
                _createDate = value;
                OnPropertyChanged("CreateDate");
            }
        }

        public BaseModelNotification()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Sets UpdateDate to now and fills CreateDate only when it is still empty. With silent
        /// true the fields are written directly, so no PropertyChanged events fire.
        /// </summary>
        internal void UpdateUpdateDate(bool silent = false)
        {
            if (silent)
            {
                _updateDate = DateTime.Now;
                if (!_createDate.HasValue)
                {
                    _createDate = UpdateDate;
                }
            }
            else
            {
                UpdateDate = DateTime.Now;
                if (!CreateDate.HasValue)
                {
                    CreateDate = UpdateDate;
                }
            }
        }

        public virtual void SetAsNew()
        {
            // Only the creation date is cleared, and the next UpdateUpdateDate call sets it to
            // that call's time.
            _createDate = null;
        }

        public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string property = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }
}
