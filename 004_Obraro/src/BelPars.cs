using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Windows;

namespace Obraro
{
    /// <summary>
    /// parameterklasse voor het bellen.
    /// </summary>
    public class BelPars
    {
        #region public velden

        /// <summary>XMLfile zonder padinfo, bijv huisdier.xml.</summary>
        public string XmlFile = "";
        /// <summary> Basisschaal met bijv:
        /// .5 x basis, 
        /// 1x basis
        /// 2x basis
        /// 1.3x de grote wolk
        /// </summary>
        public double SchaalSize = 100;
        /// <summary> als je component gebaseerd schaalt krijg je emblemen die even groot blijven..
        /// moeilijk te schalen is de score.. en als je dat doet kun je dat beter niet component based doen..
        /// </summary>
        public bool SchaalIsComponentBased = true;

        /// <summary>
        /// Het aantal emblemen in de wolk.
        /// </summary>
        public int AantalBellen = 150;
        /// <summary>
        /// same as above maar dan begrensd op het maximum.
        /// </summary>
        public int MaxAantalBellen = -1;

        /// <summary>Geeft aan of een random plaatje moet worden gebruikt uit de lijst met bijbehorende plaatjes..</summary>
        public bool RandomPlaatjes = false;
        /// <summary>Hoek van de richting in graden.</summary>
        public double Richting = 0;
        /// <summary> SPreiding in graden. 360 = ronde wolk. 30 = schuine wolk.</summary>
        public double Spreiding = 360;
        /// <summary>Grootte van de spreiding in het aantal graden van de richting! Kan dus != Spreiding ..!</summary>
        public double VariatieSpreiding = 1;
        /// <summary>Indien true dan wordt het emmentje in de richting van de relatieve joystickhoek gedraaid en indien false in de abs richting..</summary>
        public bool RichtingIsRelatief = false;
        /// <summary>De straal waarop het emblemetje ontstaat..</summary> 
        public double StartStraal = 0;
        /// <summary>De straal waarop het emblemetje zijn eind bereikt heeft..</summary> 
        public double Straal = 300;
        /// <summary>Variatie (+-) op de Straal..</summary> 
        public double VariatieStraal = 50;
        /// <summary>De duur:de tijd waarin het emblemetje zich van startStraal naar Straal(+-VariatieStraal) verplaatst..</summary> 
        public double Duur = 2;
        /// <summary>gaat als extra bij de duur op.</summary> 
        public double VariatieDuur = 0;
        /// <summary>Tijdstip waarop het emblemetje ontstaat..</summary> 
        public double StartTijd = 0.3;
        /// <summary>Variatie op de starttijd..</summary> 
        public double VariatieStartTijd = 0.6; 
        /// <summary> is de starttijd x random?..</summary> 
        public bool StartTijdIsRandom = true;
        /// <summary> tijdsinterval tussen aanmaken van de emblemen in seconden </summary> 
        public double StartTijdDelta = .015;
        /// <summary>Indien != 0 is de breedte van het plaatje gelijk aan de hoogte * BreedteHoogteRatio..</summary> 
        public double BreedteHoogteRatio = 1;
        /// <summary>De breedte van het embleempje.</summary> 
        public double BelBreedte = ScaleHelper.CorrectSize(70);
        /// <summary>Variatie op de BelBreedte..</summary> 
        public double VariatieGrootte = 0;
        /// <summary>Geeft aan of de grootte random is.</summary> 
        public bool GrootteIsRandom = false;
        public double BelBreedteDelta = 0;
        /// <summary>De startbreedte van het embleempje.</summary> 
        public double StartBelBreedte = 0;
        /// <summary>De rotatie van het embleempje in graden.</summary> 
        public double RotatieHoek = 720;
        /// <summary>De mate waarin je het emblemetje kunt roteren..(+- variatierotatiehoek)</summary> 
        public double VariatieRotatieHoek = 2880;
        /// <summary>Indien false rekent het embleempje met absolute waardes voor zijn orientatie.</summary> 
        public bool OrientatieIsRelatief = false;
        /// <summary>Hoek voor het slingeren van het embleempje..</summary> 
        public double RotatieToWiggleHoek = 360;
        #endregion public velden

        #region fields
        /// <summary>
        /// de originele waarden van de cache
        /// </summary>
        private double _orgStartStraal = double.NaN;
        private double _orgStraal = double.NaN;
        private double _orgVariatieStraal = double.NaN;
        private double _orgStartBelBreedte = double.NaN;
        private double _orgBelBreedte = double.NaN;
        private double _orgVariatieGrootte = double.NaN;
        private double _orgBelBreedteDelta = double.NaN;
        #endregion fields
 
        #region read/write
        /// <summary>
        /// ReadValues( xml file naam(/../grafx/*.xml ) 
        /// </summary>
        /// <param name="xmlPad"></param>
        /// <returns></returns>
        public bool ReadValues(string xmlPad)
        {
            bool succes = false;
            if (ObraroFile.Exists(xmlPad))
            {
                // The two true flags are passed unchanged to XmlHelper and their meaning is not
                // fixed here.
                XmlNode node = XmlHelper.GetRootNode(xmlPad, true, true);
                succes = ReadValues(node);
                
                // XmlFile keeps its previous value when the file is missing or holds no root node.
                if (succes)
                {
                    // Stored without path or extension, so "huisdier.xml" becomes "huisdier";
                    // SetScore relies on this field being empty only when no file was read.
                    XmlFile = Path.GetFileNameWithoutExtension(xmlPad);
                }
            }
            return succes;
        }

        public bool ReadValues(XmlNode node)
        {
            bool succes = false;
            if (node != null)
            {
                SchaalSize = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attSchaalSize, SchaalSize);
                SchaalIsComponentBased = XmlHelper.GetBoolAttributeValue(node, DefSpelBellen.attSchaalIsComponentBased, SchaalIsComponentBased);
                
                AantalBellen = XmlHelper.GetIntAttributeValue(node, DefSpelBellen.attAantalBellen, AantalBellen);
                MaxAantalBellen = XmlHelper.GetIntAttributeValue(node, DefSpelBellen.attMaxAantalBellen, MaxAantalBellen);

                RandomPlaatjes = XmlHelper.GetBoolAttributeValue(node, DefSpelBellen.attRandomPlaatjes, RandomPlaatjes);
                Richting = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attRichting, Richting);
                Spreiding = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attSpreiding, Spreiding);
                VariatieSpreiding = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attVariatieSpreiding, VariatieSpreiding);
                RichtingIsRelatief = XmlHelper.GetBoolAttributeValue(node, DefSpelBellen.attRichtingIsRelatief, RichtingIsRelatief);

                // StartStraal falls back to 0 rather than its current value when the attribute is
                // absent.
                StartStraal = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attStartStraal, 0);
                Straal = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attStraal, Straal);
                VariatieStraal = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attVariatieStraal, VariatieStraal);

                Duur = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attDuur, Duur);
                VariatieDuur = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attVariatieDuur, VariatieDuur);

                StartTijd = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attStartTijd, StartTijd);
                VariatieStartTijd = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attVariatieStartTijd, VariatieStartTijd);
                StartTijdIsRandom = XmlHelper.GetBoolAttributeValue(node, DefSpelBellen.attStartTijdIsRandom, StartTijdIsRandom);
                StartTijdDelta = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attStartTijdDelta, StartTijdDelta);

                BreedteHoogteRatio = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attBreedteHoogteRatio, BreedteHoogteRatio);
                BelBreedte = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attBelBreedte, BelBreedte);
                StartBelBreedte = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attStartBelBreedte, StartBelBreedte); 
                VariatieGrootte = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attVariatieGrootte, VariatieGrootte); 
                GrootteIsRandom = XmlHelper.GetBoolAttributeValue(node, DefSpelBellen.attGrootteIsRandom, GrootteIsRandom);
                BelBreedteDelta = XmlHelper.GetSizeAttribute(node, DefSpelBellen.attBelBreedteDelta, BelBreedteDelta);

                RotatieHoek = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attRotatieHoek, RotatieHoek);
                VariatieRotatieHoek = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attVariatieRotatieHoek, VariatieRotatieHoek);
                OrientatieIsRelatief = XmlHelper.GetBoolAttributeValue(node, DefSpelBellen.attOrientatieIsRelatief, OrientatieIsRelatief);
                RotatieToWiggleHoek = XmlHelper.GetDoubleAttributeValue(node, DefSpelBellen.attRotatieToWiggleHoek, RotatieToWiggleHoek);

                // Applied after every size has been read, so XML sizes are multiplied by
                // SchaalSize/100; the caches of Scale are not reset here, so a Scale made before a
                // new read keeps the old originals.
                ProcessSchaalSize();

                succes = true;
            }
            return succes;
        }

        /// <summary>
        /// schrijf alle attributen naar de xml..
        /// </summary>
        /// <param name="node"></param>
        public void WriteValues(XmlNode node)
        {
            //sizeAttributen converteren indien nodig..
            double fact = 1d / ScaleHelper.SizeScaleFactor;
            if (SchaalSize != 0) fact *= 100d / SchaalSize;

            // SchaalSize is written and radii and widths are stored without that scaling, so
            // reading the file back applies SchaalSize once.
            WriteAttribute<double>(node, DefSpelBellen.attSchaalSize, SchaalSize);
            WriteAttribute<bool>(node, DefSpelBellen.attSchaalIsComponentBased, SchaalIsComponentBased);
                        
            WriteAttribute<int>(node, DefSpelBellen.attAantalBellen, AantalBellen);
            WriteAttribute<int>(node, DefSpelBellen.attMaxAantalBellen, MaxAantalBellen);

            WriteAttribute<bool>(node, DefSpelBellen.attRandomPlaatjes, RandomPlaatjes);
            WriteAttribute<double>(node, DefSpelBellen.attRichting, Richting);
            WriteAttribute<double>(node, DefSpelBellen.attSpreiding, Spreiding);
            WriteAttribute<double>(node, DefSpelBellen.attVariatieSpreiding, VariatieSpreiding);
            WriteAttribute<bool>(node, DefSpelBellen.attRichtingIsRelatief, RichtingIsRelatief);

            // Radii are divided by the size scale factor and truncated to int, so fractions are
            // lost: with a factor of 1.5 and SchaalSize 100, Straal 451 is written as 300. The
            // width fields below get the same conversion.
            WriteAttribute<int>(node, DefSpelBellen.attStartStraal, (int)(fact * StartStraal));
            WriteAttribute<int>(node, DefSpelBellen.attStraal, (int)(fact * Straal));
            WriteAttribute<int>(node, DefSpelBellen.attVariatieStraal, (int)(fact * VariatieStraal));

            WriteAttribute<double>(node, DefSpelBellen.attDuur, Duur);
            WriteAttribute<double>(node, DefSpelBellen.attVariatieDuur, VariatieDuur);

            WriteAttribute<double>(node, DefSpelBellen.attStartTijd, StartTijd);
            WriteAttribute<double>(node, DefSpelBellen.attVariatieStartTijd, VariatieStartTijd);
            WriteAttribute<bool>(node, DefSpelBellen.attStartTijdIsRandom, StartTijdIsRandom);
            WriteAttribute<double>(node, DefSpelBellen.attStartTijdDelta, StartTijdDelta);

            WriteAttribute<double>(node, DefSpelBellen.attBreedteHoogteRatio, BreedteHoogteRatio);
            WriteAttribute<double>(node, DefSpelBellen.attBelBreedte, fact * BelBreedte);
            WriteAttribute<double>(node, DefSpelBellen.attStartBelBreedte, fact * StartBelBreedte);
            WriteAttribute<double>(node, DefSpelBellen.attVariatieGrootte, fact * VariatieGrootte);
            WriteAttribute<bool>(node, DefSpelBellen.attGrootteIsRandom, GrootteIsRandom);
            WriteAttribute<double>(node, DefSpelBellen.attBelBreedteDelta, fact * BelBreedteDelta);

            WriteAttribute<double>(node, DefSpelBellen.attRotatieHoek, RotatieHoek);
            WriteAttribute<double>(node, DefSpelBellen.attVariatieRotatieHoek, VariatieRotatieHoek);
            WriteAttribute<bool>(node, DefSpelBellen.attOrientatieIsRelatief, OrientatieIsRelatief);
            WriteAttribute<double>(node, DefSpelBellen.attRotatieToWiggleHoek, RotatieToWiggleHoek);
        }

        private void WriteAttribute<T>(XmlNode node, string attributeName, T value) where T : IConvertible
        {
            // Nodes that are not elements, and an empty attribute name, are skipped without error.
            XmlElement el = node as XmlElement;
            if (el != null)
            {
                if (!string.IsNullOrEmpty(attributeName))
                {
                    // Invariant culture keeps the decimal point fixed regardless of the machine
                    // locale, so the file reads back the same everywhere.
                    el.SetAttribute(attributeName, value.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        #endregion

        public double GetTotaleDuur()
        {
            // Half of each variation is added, so with defaults 0.3 + 0.5*0.6 + 2 + 0.5*0 gives
            // 2.6 seconds; this assumes variations spread symmetrically around their base.
            return StartTijd + (0.5 * VariatieStartTijd) + Duur + (0.5 * VariatieDuur);
        }

        public void Scale(double factor)
        {
            // The first call caches the current sizes as originals and later calls reuse them, so
            // repeated scaling never compounds: Scale(2) then Scale(0.5) yields half the original,
            // not the original.
            _orgStartStraal = double.IsNaN(_orgStartStraal) ? StartStraal : _orgStartStraal;
            _orgStraal = double.IsNaN(_orgStraal) ? Straal : _orgStraal;
            _orgVariatieStraal = double.IsNaN(_orgVariatieStraal) ? VariatieStraal : _orgVariatieStraal;
            _orgStartBelBreedte = double.IsNaN(_orgStartBelBreedte) ? StartBelBreedte : _orgStartBelBreedte;
            _orgBelBreedte = double.IsNaN(_orgBelBreedte) ? BelBreedte : _orgBelBreedte;
            _orgVariatieGrootte = double.IsNaN(_orgVariatieGrootte) ? VariatieGrootte : _orgVariatieGrootte;
            _orgBelBreedteDelta = double.IsNaN(_orgBelBreedteDelta) ? BelBreedteDelta : _orgBelBreedteDelta;

            // Only the seven size fields are scaled; times, angles and counts stay as they are.
            StartStraal = _orgStartStraal * factor;
            Straal = _orgStraal * factor;
            VariatieStraal = _orgVariatieStraal * factor;
            StartBelBreedte = _orgStartBelBreedte * factor;
            BelBreedte = _orgBelBreedte * factor;
            VariatieGrootte = _orgVariatieGrootte * factor;
            BelBreedteDelta = _orgBelBreedteDelta * factor;
        }

        /// <summary>
        /// pas alle size parameters aan
        /// </summary>
        private void ProcessSchaalSize()
        {
            // SchaalSize is a percentage: 150 turns Straal 300 into 450 and BelBreedte 70 into
            // 105.
            double fact = SchaalSize / 100;
            StartStraal *= fact;
            Straal *= fact;
            VariatieStraal *= fact;
            StartBelBreedte *= fact;
            BelBreedte *= fact;
            VariatieGrootte *= fact;
            BelBreedteDelta *= fact;
        }

        /// <summary>
        /// After an earlier Scale, the factor is taken against the cached original Straal and
        /// applied to the cached originals, so the result equals newStraalValue.
        /// </summary>
        public void ScaleToStraal(double newStraalValue)
        {
            // Straal of 0, as SetScore sets it, gives an infinite or NaN factor here and in every
            // scaled size.
            double fact = newStraalValue / (double.IsNaN(_orgStraal) ? Straal : _orgStraal);
            Scale(fact);
        }

        public void SetSpiraal(int aantalOmwentelingen, double startDuur)
        {
            AantalBellen = 150;
            MaxAantalBellen = -1;
            // Spreiding above 360 wraps the emblems around the centre several times, giving the
            // spiral.
            Spreiding = aantalOmwentelingen * 360;
            VariatieSpreiding = 0;
            VariatieDuur = 0;
            StartTijd = 0;
            StartTijdIsRandom = false;
            // Spreads the start moments evenly over startDuur: 3 seconds over 150 emblems gives
            // 0.02 seconds apart.
            StartTijdDelta = startDuur / AantalBellen;
            VariatieStraal = 0;
            VariatieRotatieHoek = 0;
        }

        public void SetWolk(double straal, double wolkTijd)
        {
            AantalBellen = 150;
            MaxAantalBellen = -1;
            Spreiding = 360;
            VariatieSpreiding = 1;
            StartStraal = 0;
            Straal = straal;
            // Radius variation is 30 percent of the radius: straal 200 gives 60 either way.
            VariatieStraal = 0.3 * straal;
            // Start times run from 0.5*wolkTijd with a variation of wolkTijd.
            StartTijd = 0.5 * wolkTijd;
            VariatieStartTijd = wolkTijd;
            StartTijdIsRandom = true;
            VariatieRotatieHoek = 3 * 360;
            // This replaces the value set on the line above; the result is four times RotatieHoek.
            VariatieRotatieHoek = 4*RotatieHoek;
            // These widths are set directly, without ScaleHelper.CorrectSize or SchaalSize.
            BelBreedte = 65;         
            VariatieGrootte = 25;
        }

        public void SetRing()
        {
            AantalBellen = 80;
            MaxAantalBellen = -1;
            StartTijd = 0;
            StartTijdDelta = 0;
            VariatieStartTijd = 0;
            StartTijdDelta = 0;
            VariatieDuur = 0;
            VariatieRotatieHoek = 0;
            VariatieSpreiding = 0;
            VariatieStraal = 0;
        }

        /// <summary>
        /// deze worden pas gebruikt als ze NIET uit een gekoppelde xml komen..
        /// </summary>
        /// <param name="size"></param>
        public void SetScore(double size)
        {
            // Only applies when no XML was loaded, so values from a file always win over this
            // preset.
            if (XmlFile == string.Empty)
            {
                Duur = 1.2;
                AantalBellen = 1;
                MaxAantalBellen = -1;
                Straal = 0;
                StartStraal = 0;
                VariatieStraal = 0;
                RotatieHoek = 360;
                VariatieRotatieHoek = 0;
                StartTijd = 0;
                StartTijdDelta = 0;


                // The score grows from half its size to full size.
                StartBelBreedte = .5 * size;
                BelBreedte = size;
            }
        }
        #region statics

        /// <summary>
        /// neem alle parameters over uit de orginele parameterset..
        /// </summary>
        /// <param name="org"></param>
        /// <returns></returns>
        public static BelPars Clone(BelPars org)
        {
            // The _org caches are not copied, so a clone starts without scaling history and its
            // first Scale takes its current sizes as originals.
            BelPars pars = new BelPars();

            pars.XmlFile = org.XmlFile;
            pars.SchaalSize = org.SchaalSize;
            pars.SchaalIsComponentBased = org.SchaalIsComponentBased;
                    
            pars.RandomPlaatjes = org.RandomPlaatjes;
            pars.Richting = org.Richting;
            pars.Spreiding = org.Spreiding;
            pars.VariatieSpreiding = org.VariatieSpreiding;
            pars.RichtingIsRelatief = org.RichtingIsRelatief;
            pars.Straal = org.Straal;
            pars.StartStraal = org.StartStraal;
            pars.VariatieStraal = org.VariatieStraal; 
            pars.Duur = org.Duur;
            pars.VariatieDuur = org.VariatieDuur;
            pars.StartTijd = org.StartTijd;
            pars.VariatieStartTijd = org.VariatieStartTijd;
            pars.StartTijdIsRandom = org.StartTijdIsRandom;
            pars.StartTijdDelta = org.StartTijdDelta;
            
            pars.BreedteHoogteRatio = org.BreedteHoogteRatio;
            pars.BelBreedte = org.BelBreedte;
            pars.StartBelBreedte = org.StartBelBreedte;
            pars.VariatieGrootte = org.VariatieGrootte;
            pars.GrootteIsRandom = org.GrootteIsRandom;
            pars.BelBreedteDelta = org.BelBreedteDelta;

            pars.RotatieHoek = org.RotatieHoek;
            pars.VariatieRotatieHoek = org.VariatieRotatieHoek;
            pars.OrientatieIsRelatief = org.OrientatieIsRelatief;
            pars.RotatieToWiggleHoek = org.RotatieToWiggleHoek;
            pars.AantalBellen = org.AantalBellen;
            pars.MaxAantalBellen = org.MaxAantalBellen;

            return pars;
        }
        #endregion statics
    }
}
