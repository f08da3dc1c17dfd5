// Stand-in for the NFS-e host program's assembly nfsecomum, which can't be had here:
// only the members that the plug-in calls.
using System;
using System.Security.Cryptography.X509Certificates;

namespace nfsecomum
{
	#region interface do plug-in
	public interface IPluginSolucao
	{
		void Versao(ref string versao);
		void RetornaURLs(ref string producao, ref string homologacao);
		void BeltaroEnviarLoteRps(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
		void BeltaroEnviarLoteRpsSincrono(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta);
		void BeltaroConsultarLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
		void BeltaroConsultarNfseRps(BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
		void BeltaroConsultarNfse(BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
		void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta);
	}
	#endregion

	#region envelopes
	public class BeltaroEnviarLoteRpsEnvio
	{
		public nfsetipos.EnviarLoteRpsEnvio EnviarLoteRpsEnvio;
		public string Arquivo;
		public ComplementoRps[] ComplementoRps;
	}

	public class ComplementoRps
	{
		public string NomeMunicipioTomador;
	}

	public class BeltaroConsultarLoteRpsEnvio { }
	public class BeltaroConsultarNfseRpsEnvio { }
	public class BeltaroConsultarNfseEnvio { }
	public class BeltaroCancelarNfseEnvio { }
	#endregion

	#region rotinas do host
	public static class Log
	{
		public static void WriteLine(string linha)
		{
			Console.Error.WriteLine(linha);
		}
	}

	public static class Rotinas
	{
		public static string OperacaoNaoImplementada(string operacao)
		{
			return "<" + operacao + "Resposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>99</Codigo><Mensagem>Operação " + operacao + " não implementada</Mensagem></MensagemRetorno></ListaMensagemRetorno></" + operacao + "Resposta>";
		}
	}
	#endregion
}
