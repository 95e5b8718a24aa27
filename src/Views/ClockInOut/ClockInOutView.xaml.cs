/*
 * Packs the visible break, lunch and shift buttons into the leftmost grid columns each time a
 * ClockInOutVisibilityChanges message arrives on the default weak-reference messenger. The page
 * subscribes when built and on each appearance, and unsubscribes when it disappears.
 */
#pragma warning disable
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace OfficerReports.Views.ClockInOut
{   
    public partial class ClockInOutView : global::OfficerReports.Views.Base.ContentPageBase
    {
        public ClockInOutView()
        {
            InitializeComponent();
            // The registration check matters because the messenger throws when the same recipient
            // registers twice for one message type.
            if (!CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.IsRegistered<OfficerReports.Models.MessageNotifications.ClockInOutVisibilityChanges>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this)) {
                CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Register<OfficerReports.Models.MessageNotifications.ClockInOutVisibilityChanges>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this, AdjustGridColumns);
            }
        }
        /// <summary>
        /// The message content is not read, and only the buttons' current IsVisible values decide
        /// the layout.
        /// </summary>
        private void AdjustGridColumns(object recipient, OfficerReports.Models.MessageNotifications.ClockInOutVisibilityChanges message)
        {
            // This counts the next free column. For example, if Break is hidden and Lunch and
            // Shift are visible, Lunch goes to column 0 and Shift to column 1.
            var visibleIndex = 0;
            if (BreakButton.IsVisible)
            {
                Grid.SetColumn(BreakButton, visibleIndex);
                visibleIndex++;
            }
            
            if (LunchButton.IsVisible)
            {
                Grid.SetColumn(LunchButton, visibleIndex);
                visibleIndex++;
            }
            
            if (ShiftButton.IsVisible)
            {
                // Hidden buttons keep whatever column they had before.
                Grid.SetColumn(ShiftButton, visibleIndex);
            }
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // This restores the subscription removed in OnDisappearing, and the check keeps the
            // first appearance from duplicating the constructor's registration.
            if (!CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.IsRegistered<OfficerReports.Models.MessageNotifications.ClockInOutVisibilityChanges>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this))
            {
                CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Register<OfficerReports.Models.MessageNotifications.ClockInOutVisibilityChanges>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this, AdjustGridColumns);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // While the page is hidden, visibility messages no longer re-lay out its grid.
            CommunityToolkit.Mvvm.Messaging.IMessengerExtensions.Unregister<OfficerReports.Models.MessageNotifications.ClockInOutVisibilityChanges>(CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default, this);
        }
    }
}
