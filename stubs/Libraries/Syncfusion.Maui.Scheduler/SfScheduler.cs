// Stands in for Syncfusion.Maui.Scheduler's SfScheduler and the types SchedulerView.xaml names:
// nothing is drawn; the scheduler holds the appointments made from AppointmentsSource as
// AppointmentMapping says, and TapAppointment raises Tapped as a tap on one does.
using System.Collections;
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Syncfusion.Maui.Scheduler;

public enum SchedulerView { Day, Week, WorkWeek, Month, Agenda }

public class SfScheduler : View
{
    public static readonly BindableProperty AppointmentsSourceProperty =
        BindableProperty.Create(nameof(AppointmentsSource), typeof(object), typeof(SfScheduler),
            propertyChanged: (b, _, _) => ((SfScheduler)b).MapAppointments());

    public object AppointmentsSource { get => GetValue(AppointmentsSourceProperty); set => SetValue(AppointmentsSourceProperty, value); }
    private SchedulerAppointmentMapping _appointmentMapping;

    public SchedulerAppointmentMapping AppointmentMapping { get => _appointmentMapping; set { _appointmentMapping = value; MapAppointments(); } }
    public SchedulerTextStyle AppointmentTextStyle { get; set; }
    public SchedulerAgendaView AgendaView { get; set; }
    public DayOfWeek FirstDayOfWeek { get; set; }
    public SchedulerView View { get; set; }

    /// <summary>
    /// The appointments shown, one per item of AppointmentsSource.
    /// </summary>
    public IReadOnlyList<SchedulerAppointment> Appointments { get; private set; } = new List<SchedulerAppointment>();

    public event EventHandler<SchedulerTappedEventArgs> Tapped;

    /// <summary>
    /// A tap on the appointment: Tapped gets the item it was made from.
    /// </summary>
    public void TapAppointment(SchedulerAppointment appointment)
    {
        Tapped?.Invoke(this, new SchedulerTappedEventArgs { Appointments = new ReadOnlyCollection<object>(new[] { appointment.Data }) });
    }

    private void MapAppointments()
    {
        var m = _appointmentMapping ?? new SchedulerAppointmentMapping();
        // Mapping runs only when AppointmentsSource or AppointmentMapping is set. Items added to
        // or removed from an observable source later are not picked up, unlike Syncfusion's
        // scheduler, which follows collection changes.
        Appointments = (AppointmentsSource as IEnumerable)?.Cast<object>().Select(item =>
        {
            T Read<T>(string name) => name != null && item.GetType().GetProperty(name)?.GetValue(item) is T value ? value : default;
            return new SchedulerAppointment
            {
                Data = item,
                Id = Read<object>(m.Id),
                Subject = Read<string>(m.Subject),
                StartTime = Read<DateTime>(m.StartTime),
                EndTime = Read<DateTime>(m.EndTime),
                StartTimeZone = Read<TimeZoneInfo>(m.StartTimeZone),
                EndTimeZone = Read<TimeZoneInfo>(m.EndTimeZone),
                IsAllDay = Read<bool>(m.IsAllDay),
                Background = Read<Brush>(m.Background),
                RecurrenceRule = Read<string>(m.RecurrenceRule),
                RecurrenceId = Read<object>(m.RecurrenceId),
                RecurrenceExceptionDates = Read<ObservableCollection<DateTime>>(m.RecurrenceExceptionDates)
            };
        }).ToList() ?? new List<SchedulerAppointment>();
    }
}

public class SchedulerAppointment
{
    public object Data { get; set; }
    public object Id { get; set; }
    public string Subject { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public TimeZoneInfo StartTimeZone { get; set; }
    public TimeZoneInfo EndTimeZone { get; set; }
    public bool IsAllDay { get; set; }
    public Brush Background { get; set; }
    public string RecurrenceRule { get; set; }
    public object RecurrenceId { get; set; }
    public ObservableCollection<DateTime> RecurrenceExceptionDates { get; set; }
}

/// <summary>
/// The names of the item properties each appointment field is read from.
/// </summary>
public class SchedulerAppointmentMapping
{
    public string Id { get; set; }
    public string Subject { get; set; }
    public string StartTime { get; set; }
    public string EndTime { get; set; }
    public string StartTimeZone { get; set; }
    public string EndTimeZone { get; set; }
    public string IsAllDay { get; set; }
    public string Background { get; set; }
    public string RecurrenceRule { get; set; }
    public string RecurrenceId { get; set; }
    public string RecurrenceExceptionDates { get; set; }
}

/// <summary>
/// Only Appointments is carried here; Syncfusion's tapped arguments also give the tapped date and
/// element.
/// </summary>
public class SchedulerTappedEventArgs : EventArgs
{
    public ReadOnlyCollection<object> Appointments { get; set; }
}

public class SchedulerTextStyle
{
    public Color TextColor { get; set; }
    public double FontSize { get; set; }
}

public class SchedulerAgendaView
{
    public DataTemplate AppointmentTemplate { get; set; }
    public SchedulerMonthHeaderSettings MonthHeaderSettings { get; set; }
    public SchedulerWeekHeaderSettings WeekHeaderSettings { get; set; }
}

public class SchedulerMonthHeaderSettings
{
    public Brush Background { get; set; }
    public string DateFormat { get; set; }
    public double Height { get; set; }
    public SchedulerTextStyle TextStyle { get; set; }
}

public class SchedulerWeekHeaderSettings
{
    public double Height { get; set; }
}
