/*
 * Shows a facility alert whose message is the localized text for "Facility" plus the type name,
 * for a given or a random facility type.
 */
using System;

public class FacilitiesAlarm : MessageScreen
{
    public void StartAlert(string title, Card.FacilityType facilitiesType, Action onNext, Action onBack)
    {
        Show(title, I18n.instance.GetValue("Facility" + facilitiesType), onNext, onBack);
    }

    public void StartAlertAtRandomFactility(string title, Action onNext, Action onBack)
    {
        Array types = Enum.GetValues(typeof(Card.FacilityType));
        // The int Range excludes the maximum, so every enum value can be drawn.
        StartAlert(title, (Card.FacilityType)types.GetValue(UnityEngine.Random.Range(0, types.Length)), onNext, onBack);
    }
}
