/*
 * Opens the new-calculation dialog for one application and one calculation file. The base class
 * builds the window and model, and then the model is handed the file, its name check and a start
 * action. The window icon comes from the file's extension. The dialog's start closes the window
 * before invoking DoCalculation, so the calculation begins only once the dialog is gone.
 */
using System;
using System.Windows.Media;
using SyreRex.DataObjects;
using SyreRex.Models;
using SyreRex.Views;

namespace SyreRex.Commands
{
    public class NewCalculationCommand : OpenViewCommand<NewCalculationView, NewCalculationModel>
    {

        private BelnonixFile _belnonixFile;

        public NewCalculationCommand(ApplicationData item, BelnonixFile belnonixfile)
        {
            _application = item;
            // Title is set here, before Initialize, because the base Initialize reads it when it
            // creates the window.
            Title = "Nieuwe " + _application.Name.ToLower() + " berekening";

            _belnonixFile = belnonixfile;
        }

        private ApplicationData _application { get; set; }

        protected override void Initialize()
        {
            base.Initialize();
            Model.BelnonixFile = () => _belnonixFile;
            Model.IsValidName = _belnonixFile.IsValidName;

            DoCalculation = _belnonixFile.Start;
            Window.Icon = GetImage();

            // DoCalculation is read when start is pressed, not when this line runs, so reassigning
            // it after Initialize changes what the dialog starts.
            Model.Start = () => { Window.Close(); DoCalculation?.Invoke(); };
        }

        public ImageSource GetImage()
        {
            var iconconverter = new StringToIconConverter();
            
            return (ImageSource)iconconverter.Convert(_belnonixFile.Extension, typeof(ImageSource), null, null);
        }

        public Action DoCalculation { get; set; }
        public Func<string, bool> IsValidName { get; set; }
        public Func<BelnonixFile> BelnonixFile { get; set; }
    }
}
