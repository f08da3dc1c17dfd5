// Does the host's part: creates the plug-in, asks its version and URLs, and carries out one operation.
// dotnet run --project exemplo -- Operacao pasta [lote.xml]
using System;
using System.IO;
using System.Xml.Serialization;
using nfsecomum;
using plugins;

// The plug-in object is created once. The same instance answers the version and URL queries and
// then runs the single operation chosen below.
IPluginSolucao plugin = new plugin_enotaralrotro();
// resposta starts empty, so an operation name that no case matches still prints an empty line at
// the end.
string versao = "", producao = "", homologacao = "", resposta = "";
plugin.Versao(ref versao);
plugin.RetornaURLs(ref producao, ref homologacao);
Console.WriteLine("Versao: " + versao);
Console.WriteLine("Producao: " + producao);
Console.WriteLine("Homologacao: " + homologacao);

// args[1] becomes the url argument for every operation, and the usage line above calls it a
// folder. Fewer than two arguments throw before any operation runs.
string url = args[1];
switch (args[0])
{
	case "EnviarLoteRps":
	case "EnviarLoteRpsSincrono":
		BeltaroEnviarLoteRpsEnvio envio;
		// Only the two send operations read args[2]. The serializer is given the nfse.xsd
		// namespace as default, so the file's root element must be BeltaroEnviarLoteRpsEnvio in
		// that namespace.
		using (FileStream fp = File.OpenRead(args[2]))
			envio = (BeltaroEnviarLoteRpsEnvio)new XmlSerializer(typeof(BeltaroEnviarLoteRpsEnvio), "http://www.abrasf.org.br/nfse.xsd").Deserialize(fp);
		if (args[0] == "EnviarLoteRps")
			plugin.BeltaroEnviarLoteRps(envio, url, null, ref resposta);
		else
			plugin.BeltaroEnviarLoteRpsSincrono(envio, url, null, 1, 0, ref resposta);
		break;
	case "ConsultarLoteRps":
		// The query and cancel operations get empty request objects and read no file.
		plugin.BeltaroConsultarLoteRps(new BeltaroConsultarLoteRpsEnvio(), url, null, ref resposta);
		break;
	case "ConsultarNfseRps":
		plugin.BeltaroConsultarNfseRps(new BeltaroConsultarNfseRpsEnvio(), url, null, ref resposta);
		break;
	case "ConsultarNfse":
		plugin.BeltaroConsultarNfse(new BeltaroConsultarNfseEnvio(), url, null, ref resposta);
		break;
	case "CancelarNfse":
		plugin.BeltaroCancelarNfse(new BeltaroCancelarNfseEnvio(), url, null, ref resposta);
		break;
}
Console.WriteLine(resposta);
