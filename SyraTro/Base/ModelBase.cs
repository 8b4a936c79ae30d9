/*
 * Base for data-contract models that notify bindings of property changes by name, with the model
 * or a given sender as the source.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace SyraTro.Base
{
    [DataContract(IsReference = true)]
    public abstract class ModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)        
        {
            OnPropertyChanged(this, propertyName.Trim());           
        }

        /// <summary>
        /// Names are trimmed, so a null name throws.
        /// </summary>
        protected void OnPropertyChanged(object sender, string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(sender, new PropertyChangedEventArgs(propertyName.Trim()));
            }
        }
    }
}
