/*
 * Gathers three captured images for an identity check and, on submit, posts them as JSON to the
 * configured identity-scan endpoint. The view model holds the images in Files and restores them
 * from the page cache in LoadCachedProperties, telling the user when cached data was brought back
 * after the app was closed. SubmitCommand runs SubmitForm, which validates the form, builds an
 * IdScan from Files in a fixed order and sends it through PostToIdScan. A failure during the post
 * shows an error dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using OfficerReports.Helpers;
using OfficerReports.Models;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.IdScan;

public class IdScanViewModel : ViewModelBase
{
    private ObservableCollection<OfficerReports.Models.FileInfo> _files;
    public bool IsIdScanVisible { get; set; }

    public IdScanViewModel()
    {
        IsIdScanVisible = false;
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = "Id Scan";
        return base.InitializeAsync(query);
    }

    public ObservableCollection<OfficerReports.Models.FileInfo> Files
    {
        get { return _files; }
        set
        {
            _files = value;
            // This notifies bindings only when the whole collection is replaced; item changes are
            // reported by the ObservableCollection itself.
            RaisePropertyChanged(() => Files);
        }
    }

    public override void LoadCachedProperties(IDictionary<string, string> data)
    {
        base.LoadCachedProperties(data);
        // GetCachedProperty sets cached through the ref argument. The recovery message shows only
        // when that is true and the isAppDestroyed flag is also set.
        var cached = false;
        var recoverData = CacheManager.GetValue<bool>("isAppDestroyed");

        Files = GetCachedProperty<ObservableCollection<OfficerReports.Models.FileInfo>>(
            nameof(Files),
            data,
            ref cached);

        if (cached && recoverData)
        {
            DialogService.ShowMessage(
                AppResource.Data_Recovered,
                AppResource.Data_Recover_Message);
            // Clearing the flag means a later load does not show the recovery message again until
            // the flag is set once more.
            CacheManager.SetValue("isAppDestroyed", false);
        }
    }

    /// <summary>
    /// Each read of this property builds a new Command around SubmitForm.
    /// </summary>
    public ICommand SubmitCommand => new Command(() =>
    {
        SubmitForm();
    });

    private async void SubmitForm()
    {
        if (!Validator.Validate())
        {
            return;
        }

        // Nothing is sent unless there are exactly three files; with two or four files the method
        // ends without any message.
        if (Files?.Count == 3)
        {
            // Position decides meaning: Files[0] is the front image, Files[1] the back or second
            // image and Files[2] the face image.
            var scan = new IdScan
            {
                documentType = 1,
                verifyFace = true,
                captureMethod = "0",
                userAgent = string.Empty,
                frontImageBase64 = Files[0].FileBase64,
                backOrSecondImageBase64 = Files[1].FileBase64,
                faceImageBase64 = Files[2].FileBase64,
                trackString = string.Empty,
                ssn = string.Empty
            };
            try
            {
                await PostToIdScan(scan);
            }
            catch (Exception)
            {
                // The verification service could not be reached: say so instead of ending the app.
                await DialogService.ShowMessageAsync(AppResource.Error, AppResource.Something_Went_Wrong);
            }
        }   
    }

    private async Task PostToIdScan(IdScan scan)
    {
        using var client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", "<ID_SCAN_SECRET_KEY>");
        var json = JsonConvert.SerializeObject(scan);
        // The scan is serialized with Newtonsoft, so the JSON keys match the property names
        // exactly. It is sent as UTF-8 application/json with a bearer header, and the client and
        // response are disposed when the method ends.
        using var response = await client.PostAsync(new Uri(Constants.AppConstants.IdScanUrl).ToString(), new StringContent(json, Encoding.UTF8, "application/json"));
    }
}

public class IdScan
{
    public int documentType { get; set; }
    public bool verifyFace { get; set; }
    public string captureMethod { get; set; }
    public string userAgent { get; set; }
    public string frontImageBase64 { get; set; }
    public string backOrSecondImageBase64 { get; set; }
    public string faceImageBase64 { get; set; }
    public string trackString { get; set; }
    public string ssn { get; set; }
}
