/*
 * Builds the launcher window with its dependencies wired by hand: a downloader, a text reader and
 * a file facade go into the model, the model into the controller, and the controller into the
 * form.
 */
using HomePad_Launcher.Controllers;
using HomePad_Launcher.Domain;
using HomePad_Launcher.Lib;
using HomePad_Launcher.Models;

namespace FreshScan_Launcher.Forms
{
    class LauncherFormFactory
    {
        public static LauncherForm Create()
        {
            var httpDownloader = new HttpDownloader();
            var textFileReader = new TextFileReader();
            var fileFacade = new FileFacade();

            var model = new LauncherModel(httpDownloader, textFileReader, fileFacade);
            var controller = new LauncherController(model);

            var form = new LauncherForm(controller);

            return form;
        }
    }
}
