/*
 * A level with no content of its own: it stacks bell, object, bell, object and bell layers in the
 * container, draws the configured items into them and goes to level end as soon as it starts.
 */
using System.Windows.Controls;

namespace Obraro
{
    public class LevelLeeg : LevelBase
    {
        public LevelLeeg(Grid containerCtrl, ILevelConfig levelXml, TellerManager tellerManager)
            : base(levelXml, tellerManager)
        {
            base.AddBelLaag(containerCtrl);
            base.AddVoorwerpLaag(containerCtrl);
            base.AddBelLaag(containerCtrl);
            base.AddVoorwerpLaag(containerCtrl);
            base.AddBelLaag(containerCtrl);

            base.TekenVoorwerpen(levelXml);
        }

        public override void StartLevel()
        {
            base.StartLevel();
            // Moves straight to level end once the base start has set up sound and the clock.
            this.Voorwerpen.StatusToLevelEinde(false);
        }

        public override void Activeer()
        {
        }

        public override void Deactiveer()
        {
        }

        public override void VernietigLevel(Grid parent)
        {
            Vernietig();
        }
    }
}
