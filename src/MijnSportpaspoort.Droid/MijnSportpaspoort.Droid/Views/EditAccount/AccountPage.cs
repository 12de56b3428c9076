/*
 * Two values, Player and Trainer, that select an account page variant.
 */
namespace MijnSportpaspoort.Droid.Views.EditAccount
{
    public enum AccountPage
    {
        Player,
        Trainer
    }
}
