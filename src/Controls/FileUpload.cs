/*
 * Gathers a form's attachments. Three buttons run commands that wait for a camera capture, a
 * gallery pick or a file pick, copy the chosen file into the cache through IFileStorageService and
 * append its details to Files. Files is the item source of _list, whose template shows each file
 * name with a Remove button that passes that item to RemoveFileCommand. Files is TwoWay, and Add
 * creates it when it is still null.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using OfficerReports.Resources.Strings;
using OfficerReports.Services.Storage;

namespace OfficerReports.Controls;

/// <summary>
/// The files attached to a form: added from the camera, the gallery or the phone's files (kept as
/// a copy in the app's cache) and listed with a button to remove each.
/// </summary>
public class FileUpload : ContentView
{
    /// <summary>
    /// Assigning a collection rebinds the list; later adds and removes show through the
    /// collection's own notifications.
    /// </summary>
    public static readonly BindableProperty FilesProperty =
        BindableProperty.Create(nameof(Files), typeof(ObservableCollection<Models.FileInfo>), typeof(FileUpload), null, BindingMode.TwoWay,
            propertyChanged: (b, _, n) => BindableLayout.SetItemsSource(((FileUpload)b)._list, (ObservableCollection<Models.FileInfo>)n));

    private readonly StackLayout _list = new() { Spacing = 5 };

    public FileUpload()
    {
        // Each command starts the picker at once and passes its task to Add.
        TakePhotoCommand = new Command(async () => await Add(MediaPicker.Default.CapturePhotoAsync()));
        PickPhotoCommand = new Command(async () => await Add(MediaPicker.Default.PickPhotoAsync()));
        PickFileCommand = new Command(async () => await Add(FilePicker.Default.PickAsync()));
        // Does nothing while Files is null.
        RemoveFileCommand = new Command<Models.FileInfo>(file => Files?.Remove(file));

        BindableLayout.SetItemTemplate(_list, new DataTemplate(() =>
        {
            var name = new Label { VerticalOptions = LayoutOptions.Center };
            name.SetBinding(Label.TextProperty, nameof(Models.FileInfo.FileName));
            var remove = new Button { Text = AppResource.Remove, Command = RemoveFileCommand };
            // "." binds the parameter to the row's own FileInfo, so Remove takes out that file.
            remove.SetBinding(Button.CommandParameterProperty, ".");
            var row = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) }, Children = { name, remove } };
            Grid.SetColumn(remove, 1);
            return row;
        }));

        var buttons = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            ColumnSpacing = 5,
            Children =
            {
                new Button { Text = AppResource.Take_Photo, Command = TakePhotoCommand, StyleClass = new List<string> { "BorderedButton" } },
                new Button { Text = AppResource.Gallery, Command = PickPhotoCommand, StyleClass = new List<string> { "BorderedButton" } },
                new Button { Text = AppResource.Upload_File, Command = PickFileCommand, StyleClass = new List<string> { "BorderedButton" } }
            }
        };
        // The first button keeps the default column 0.
        Grid.SetColumn(buttons.Children[1] as View, 1);
        Grid.SetColumn(buttons.Children[2] as View, 2);

        Content = new StackLayout
        {
            Spacing = 10,
            Children = { new Label { Text = AppResource.File_Attachment, StyleClass = new List<string> { "LatoBold_15", "Primary" } }, buttons, _list }
        };
    }

    public ObservableCollection<Models.FileInfo> Files
    {
        get => (ObservableCollection<Models.FileInfo>)GetValue(FilesProperty);
        set => SetValue(FilesProperty, value);
    }

    public ICommand TakePhotoCommand { get; }
    public ICommand PickPhotoCommand { get; }
    public ICommand PickFileCommand { get; }
    public ICommand RemoveFileCommand { get; }

    private async Task Add(Task<FileResult> picking)
    {
        var picked = await picking;
        // A cancelled pick gives null, and nothing is added.
        if (picked == null)
            return;

        var storage = App.ServiceProvider.GetRequiredService<IFileStorageService>();
        await using var stream = File.OpenRead(picked.FullPath);
        // The entry keeps the cache path rather than the picked one, and its Size is read from
        // that cached copy.
        var path = await storage.SaveFileToCache(stream, picked.FileName);

        // Setting Files through the property runs its callback, which binds the new collection to
        // the list before the first item is added.
        Files ??= new ObservableCollection<Models.FileInfo>();
        Files.Add(new Models.FileInfo
        {
            FileName = picked.FileName,
            FullPath = path,
            ContentType = picked.ContentType,
            Size = new System.IO.FileInfo(path).Length
        });
    }
}
