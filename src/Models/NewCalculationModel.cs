using System;
using System.Windows.Input;
using SyreRex.Commands;
using SyreRex.Infrastructural;
using SyreRex.Interfaces;

namespace SyreRex.Models
{
    /// <summary>
    /// The name of a new calculation; its start command is allowed only while the name is valid.
    /// </summary>
    public class NewCalculationModel : PropertyChangedBase, IModel
    {
        public Func<BelnonixFile> BelnonixFile { get; set; }
        public Func<string, bool> IsValidName { get; set; }
        public Action Start { get; set; }

        public ICommand StartCommand { get; private set; }

        /// <summary>
        /// Setting the name renames the new calculation file.
        /// </summary>
        public string Name
        {
            get { return BelnonixFile?.Invoke().FileName; }
            set
            {
                BelnonixFile().FileName = value;
                NotifyOfPropertyChange(nameof(Name));
            }
        }

        public void Initialize()
        {
            StartCommand = new DelegateCommand(_ => Start(), _ => IsValidName?.Invoke(BelnonixFile().FullPath) == true);
        }
    }
}
