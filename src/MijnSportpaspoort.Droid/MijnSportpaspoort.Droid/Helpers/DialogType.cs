/*
 * Kinds of dialog passed to AlertDialogHelper: Info or Alert.
 */
namespace MijnSportpaspoort.Droid.Helpers
{
    public enum DialogType
    {
        Info,
        Alert
    }
}
