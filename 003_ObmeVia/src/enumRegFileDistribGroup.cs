namespace ObmeVia {
	public enum enumRegFileDistribGroup {
		None,
		/// <summary>
		/// Each group decides how a registration file is rolled out.
		/// </summary>
		VersieUitrol,				// nieuwe versie toegevoegd aan releases. Uitrol op basis van groepen met 'on merge' en zonder.
		MergeUitrol,				// ie merging is uitgevoerd in het releaseonderdeel. Uitrol op basis van groepen met en zonder 'on merge' en 'import'
		VervangOverig,				// het moet een 'zonder merge groep' zijn. na het ticket zal het project altijd naar releasebetting gaan.
		NewRegistration,			// de versies ontbreken nog, alle allowedrelease is null.
		IgnoreMerge,				// versie is inactief en heeft 'setting setup' die aangeeft dat je updateproject niet naar releasebetting gaat, onderstaande wordt in die situatie allemaal overgeslagen.
	}
}
