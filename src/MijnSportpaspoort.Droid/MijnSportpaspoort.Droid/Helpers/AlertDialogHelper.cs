/*
 * Shows one-button and two-button alert dialogs with an icon chosen by dialog type, and each
 * button runs an optional callback. Both methods build the dialog the same way: choose the icon,
 * use a Material dialog theme on Lollipop and later, then chain the title, message, buttons and
 * icon into Show.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Widget;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace MijnSportpaspoort.Droid.Helpers
{
    public class AlertDialogHelper
    {
        public static void ShowConfirmDialog(Context context, string title, string message, DialogType type = DialogType.Info, Action confirmCallback = null)
        {
            int iconID;

            // Only DialogType.Alert gets the alert icon; every other type falls back to the info
            // icon.
            switch (type)
            {
                case DialogType.Alert:
                    iconID = global::Android.Resource.Drawable.IcDialogAlert;
                    break;
                default:
                    iconID = global::Android.Resource.Drawable.IcDialogInfo;
                    break;
            }

            AlertDialog.Builder builder;

            // On older releases the builder uses the context's own theme.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                builder = new AlertDialog.Builder(context, global::Android.Resource.Style.ThemeMaterialDialogAlert);
            else
                builder = new AlertDialog.Builder(context);

            // Any exception while building or showing is swallowed. The call then returns with no
            // dialog and runs neither callback.
            try
            {
                // A null callback is allowed; tapping OK still closes the dialog.
                builder.SetTitle(title)
                    .SetMessage(message)
                    .SetPositiveButton("OK", (dialog, which) => { confirmCallback?.Invoke(); })
                    .SetIcon(iconID)
                    .Show();
            }
            catch (Exception)
            {
            }
        }

        public static void ShowCancellableDialog(Context context, string title, string message, DialogType type = DialogType.Info, Action confirmCallback = null, Action cancelCallback = null)
        {
            int iconID;

            switch (type)
            {
                case DialogType.Alert:
                    iconID = global::Android.Resource.Drawable.IcDialogAlert;
                    break;
                default:
                    iconID = global::Android.Resource.Drawable.IcDialogInfo;
                    break;
            }

            AlertDialog.Builder builder;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                builder = new AlertDialog.Builder(context, global::Android.Resource.Style.ThemeMaterialDialogAlert);
            else
                builder = new AlertDialog.Builder(context);

            try
            {
                // The "Annuleren" button runs cancelCallback only when tapped. Dismissing the
                // dialog another way, such as with the back key, does not call it.
                builder.SetTitle(title)
                    .SetMessage(message)
                    .SetPositiveButton("OK", (dialog, which) => { confirmCallback?.Invoke(); })
                    .SetNegativeButton("Annuleren", (dialog, which) => { cancelCallback?.Invoke(); })
                    .SetIcon(iconID)
                    .Show();
            }
            catch (Exception)
            {

            }
        }
    }
}
