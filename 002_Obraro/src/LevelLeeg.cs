/*
 * An empty level: three bell layers alternate with two object layers, with the bell layers added
 * first and last, and the level is drawn. On start it moves straight to level-end status.
 * Activation does nothing, and teardown is the base Vernietig.
 */
using Obraro;
using TortaRio;
using System.Windows.Controls;

namespace Obraro
{
    public class LevelLeeg : LevelBase
    {
        public LevelLeeg(Grid containerCtrl, ILevelConfig levelXml, TellerManager tellerManager)
            : base(levelXml, tellerManager)
        {
            AddBelLaag(containerCtrl);
            AddVoorwerpLaag(containerCtrl);

            AddBelLaag(containerCtrl);
            AddVoorwerpLaag(containerCtrl);

            AddBelLaag(containerCtrl);

            TekenVoorwerpen(levelXml);
        }

        public override void StartLevel()
        {
            base.StartLevel();
            Voorwerpen.StatusToLevelEinde(false);
        }

        public override void Activeer() { }

        public override void Deactiveer() { }

        public override void VernietigLevel(Grid parent)
        {
            Vernietig();
        }
    }
}
