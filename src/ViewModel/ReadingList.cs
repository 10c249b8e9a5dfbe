/*
 * Backs the main window's reading list: it loads every reading through a short-lived database
 * model, builds three graph series from them, and turns commands into VMMessage notifications that
 * the view acts on. Refresh runs in the constructor and can be called again to reload; it replaces
 * the readings and graphs and clears the selection, then raises one PropertyChanged for all
 * properties. SaveGraphToImage renders a given element to a file and reports the file name through
 * a message.
 */
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AlteNex.Model;
using AlteNex.PrineviaGlobal;
using AlteNex.ViewModel.EventArgs;

namespace AlteNex.ViewModel
{
	public class ReadingList : ViewModelBase
	{
		public DatabaseEntryCollection Readings { get; private set; }

		public DatabaseEntry SelectedReading { get; set; }

		public GraphData RawGraph { get; private set; }

		public GraphData AverageGraph { get; private set; }

		public GraphData SDGraph { get; private set; }

		public ICommand NewReadingCommand { get; private set; }
		public ICommand EditReadingCommand { get; private set; }
		public ICommand ShowStatisticsCommand { get; private set; }
		public ICommand ShowImportCommand { get; private set; }
		public ICommand ShowExportCommand { get; private set; }
		public ICommand ShowAboutCommand { get; private set; }
		public ICommand ExitCommand { get; private set; }
		public ICommand ViewRawDataCommand { get; private set; }
		public ICommand ViewRawGraphCommand { get; private set; }
		public ICommand ViewAverageGraphCommand { get; private set; }
		public ICommand ViewStandardDeviationGraphCommand { get; private set; }
		public ICommand HelpGraphsCommand { get; private set; }
		public ICommand HelpUnitsCommand { get; private set; }

		public ReadingList()
		{
			// Most commands only raise a message and leave the work to whoever handles VMMessage;
			// among these, only EditReading checks state first.
			NewReadingCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowShowDetails));
			EditReadingCommand = new RelayCommand(EditReading);
			ShowStatisticsCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowShowStatistics));
			ShowImportCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowShowImport));
			ShowExportCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowShowExport));
			ShowAboutCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowShowAbout));
			ExitCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowExitApplication));
			ViewRawDataCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowViewRawDataGrid));
			ViewRawGraphCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowViewRawGraph));
			ViewAverageGraphCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowViewAverageGraph));
			ViewStandardDeviationGraphCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowViewStandardDeviationGraph));
			HelpGraphsCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowHelpGraphs));
			HelpUnitsCommand = new RelayCommand(() => OnVMNotification(MessageAction.MainWindowHelpUnits));
			Refresh();
		}

		/// <summary>
		/// Reads the readings again, newest first, and redraws the graphs
		/// </summary>
		public void Refresh()
		{
			// A new database model per refresh, disposed right after the read; Readings keeps the
			// returned collection.
			using (IPrineviaDatabase database = PrineviaDatabaseFactory.CreateDatabaseModel())
			{
				Readings = database.ReadDatabaseEntries();
			}

			// Each graph keeps only readings whose chosen value is not null, so the average and
			// deviation graphs can hold fewer points than the raw one, which takes every reading.
			RawGraph = new GraphData(Readings, r => r.ValueMgdl);
			AverageGraph = new GraphData(Readings, r => r.AverageMgdl);
			SDGraph = new GraphData(Readings, r => r.StandardDeviationMgdl);
			// The old selection may not be in the new collection, so it is dropped; EditReading
			// then reports that nothing is selected until the user picks again.
			SelectedReading = null;
			// Null raises one PropertyChanged for every property, covering Readings, the three
			// graphs and SelectedReading at once.
			OnPropertyChanged(null);
		}

		/// <summary>
		/// Opens the selected reading; the grid's double click calls this by name
		/// </summary>
		public void EditReading()
		{
			// With no selection the view is told so instead of opening details; otherwise the
			// reading id goes as the argument, whereas NewReadingCommand sends the same action
			// with no argument.
			if (SelectedReading == null)
				OnVMNotification(MessageAction.MainWindowNoEntrySelected);
			else
				OnVMNotification(new MessageEventArgs { Action = MessageAction.MainWindowShowDetails, Arguments = SelectedReading.ReadingId });
		}

		/// <summary>
		/// The element's ActualWidth and ActualHeight set the bitmap size, so it should already be
		/// laid out; graphType only chooses the file name.
		/// </summary>
		public void SaveGraphToImage(GraphDataType graphType, ImageOutputType outputType, FrameworkElement element)
		{
			// drawn on white through a brush, so that the element's place in the window does not shift the picture
			// and formats without transparency get a plain background
			var size = new Size(element.ActualWidth, element.ActualHeight);
			var visual = new DrawingVisual();
			using (DrawingContext context = visual.RenderOpen())
			{
				context.DrawRectangle(Brushes.White, null, new Rect(size));
				context.DrawRectangle(new VisualBrush(element), null, new Rect(size));
			}

			// At 96 DPI one bitmap pixel matches one device-independent unit, so a 640 by 480
			// element gives a 640 by 480 image; the casts drop any fraction.
			var bitmap = new RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, PixelFormats.Pbgra32);
			bitmap.Render(visual);

			BitmapEncoder encoder;
			switch (outputType)
			{
				case ImageOutputType.Bitmap:
					encoder = new BmpBitmapEncoder();
					break;
				case ImageOutputType.Gif:
					encoder = new GifBitmapEncoder();
					break;
				case ImageOutputType.Jpeg:
					encoder = new JpegBitmapEncoder();
					break;
				// Any other output type falls back to PNG.
				default:
					encoder = new PngBitmapEncoder();
					break;
			}

			encoder.Frames.Add(BitmapFrame.Create(bitmap));
			string fileName = Directories.GetGraphFileName(graphType, outputType);
			// File.Create overwrites an existing file of that name; errors from creating or saving
			// are not caught here, so the message below is sent only after the file is written.
			using (FileStream stream = File.Create(fileName))
			{
				encoder.Save(stream);
			}

			OnVMNotification(new MessageEventArgs { Action = MessageAction.MainWindowImageSaved, Arguments = fileName });
		}
	}
}
