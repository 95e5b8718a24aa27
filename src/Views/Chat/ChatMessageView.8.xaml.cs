using Microsoft.Maui.Layouts;
using Microsoft.Maui.Controls.Shapes;

namespace OfficerReports.Views.Chat;

using Newtonsoft.Json;
using OfficerReports.Converters;
using OfficerReports.Views.Base;

public partial class ChatMessageView : ContentPageBase
{
    public ChatMessageView()
	{
        // Builds the XAML layout; named controls stay null until this runs.
        InitializeComponent();
        
    }
}
