/*
 * Exercises plugin_enotaralrotro through IPluginSolucao, as a host would. It checks the fixed
 * version and URL strings, the three notes inside the file that BeltaroEnviarLoteRps writes, and
 * the not-implemented replies of the other operations. It also tests the static helpers EditaCnpj,
 * EditaCpf and EditaCep. The send test reads lote.xml from the test output folder, writes into a
 * new temp folder, reads the result back as Latin-1 and parses it into importacao to compare
 * fields.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using nfsecomum;
using nfse_enotaralrotro;
using plugins;
using Xunit;

namespace tests
{
	public class PluginTests
	{
		/// <summary>
		/// xUnit builds a new PluginTests instance for each Fact, so no test sees plug-in state
		/// left by another.
		/// </summary>
		IPluginSolucao plugin = new plugin_enotaralrotro();

		[Fact]
		public void IdentificaVersaoEUrls()
		{
			string versao = "", producao = "", homologacao = "";
			plugin.Versao(ref versao);
			plugin.RetornaURLs(ref producao, ref homologacao);
			Assert.Equal("2", versao);
			// The production and homologação URLs are expected to be the same fixed text.
			Assert.Equal("PASTA_COMPARTILHADA_NO_SERVIDOR", producao);
			Assert.Equal("PASTA_COMPARTILHADA_NO_SERVIDOR", homologacao);
		}

		#region BeltaroEnviarLoteRps
		[Fact]
		public void EnviarLoteRpsGravaImportacaoNaPasta()
		{
			// A new GUID-named folder under the temp path keeps runs apart. It is deleted only on
			// the last line, so a failing assertion leaves it on disk.
			string pasta = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
			BeltaroEnviarLoteRpsEnvio envio;
			using (FileStream fp = File.OpenRead(Path.Combine(AppContext.BaseDirectory, "lote.xml")))
				envio = (BeltaroEnviarLoteRpsEnvio)new XmlSerializer(typeof(BeltaroEnviarLoteRpsEnvio), "http://www.abrasf.org.br/nfse.xsd").Deserialize(fp);
			string resposta = "";
			plugin.BeltaroEnviarLoteRps(envio, pasta, null, ref resposta);

			string arquivo = Path.Combine(pasta, "lote12.xml");
			// The success reply is expected to carry code 00 and the full path of the written
			// file.
			Assert.Contains("<Codigo>00</Codigo><Mensagem>Arquivo " + arquivo + " gerado com sucesso", resposta);
			// Read as Latin-1 to match the ISO-8859-1 declaration checked next. A UTF-8 read would
			// not yield "português" intact.
			string texto = File.ReadAllText(arquivo, Encoding.Latin1);
			Assert.StartsWith("<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>", texto);
			Assert.Contains("Aulas de português", texto);
			// Parsing the text back lets each note's fields be compared as values rather than as
			// substrings.
			importacaoNota[] notas = ((importacao)new XmlSerializer(typeof(importacao)).Deserialize(new StringReader(texto))).items;

			// CNPJ no mesmo município, ISS retido, deduções
			Assert.Equal("12.345.678/0001-95", notas[0].tomador_cnpjcpf);
			// The tuple order is issretido, valoriss, valordeducoes, basecalculo. With ISS
			// retained, the 45 is expected in issretido and valoriss is zero; the second note
			// shows the reverse.
			Assert.Equal((45m, 0m, 100m, 900m), (notas[0].issretido, notas[0].valoriss, notas[0].valordeducoes, notas[0].basecalculo));
			// Same municipality gives "D" with no municipality text. Another municipality gives
			// "F" and "city/UF".
			Assert.Equal(("D", ""), (notas[0].localservico, notas[0].localservico_municipio_uf));
			// CPF em outro município, descontos
			Assert.Equal("123.456.789-09", notas[1].tomador_cnpjcpf);
			Assert.Equal((0m, 25m, 0m, 480m), (notas[1].issretido, notas[1].valoriss, notas[1].valordeducoes, notas[1].basecalculo));
			Assert.Equal(("F", "São Paulo/SP"), (notas[1].localservico, notas[1].localservico_municipio_uf));
			// sem tomador: valores padrão, nada herdado da nota anterior
			Assert.Equal(("00.000.000/0000-00", "00000-000"), (notas[2].tomador_cnpjcpf, notas[2].tomador_cep));
			Assert.Equal("", notas[2].localservico_municipio_uf);

			// With Arquivo set, the written file takes that name. Only its existence is checked,
			// and resposta from the first call is overwritten.
			envio.Arquivo = "lote12.txt";
			plugin.BeltaroEnviarLoteRps(envio, pasta, null, ref resposta);
			Assert.True(File.Exists(Path.Combine(pasta, "lote12.txt")));
			Directory.Delete(pasta, true);
		}
		#endregion

		[Fact]
		public void OperacoesNaoImplementadas()
		{
			// Passing array slots by ref lets each reply land at the index that the loop below
			// matches to its operation name.
			string[] respostas = new string[5];
			// Every request is empty and every url blank, so only the fixed not-implemented reply
			// is checked.
			plugin.BeltaroEnviarLoteRpsSincrono(new BeltaroEnviarLoteRpsEnvio(), "", null, 1, 0, ref respostas[0]);
			plugin.BeltaroConsultarLoteRps(new BeltaroConsultarLoteRpsEnvio(), "", null, ref respostas[1]);
			plugin.BeltaroConsultarNfseRps(new BeltaroConsultarNfseRpsEnvio(), "", null, ref respostas[2]);
			plugin.BeltaroConsultarNfse(new BeltaroConsultarNfseEnvio(), "", null, ref respostas[3]);
			plugin.BeltaroCancelarNfse(new BeltaroCancelarNfseEnvio(), "", null, ref respostas[4]);
			string[] operacoes = { "EnviarLoteRpsSincrono", "ConsultarLoteRps", "ConsultarNfseRps", "ConsultarNfse", "CancelarNfse" };
			for (int i = 0; i < operacoes.Length; i++)
			{
				Assert.StartsWith("<" + operacoes[i] + "Resposta", respostas[i]);
				Assert.Contains("Operação " + operacoes[i] + " não implementada", respostas[i]);
			}
		}

		[Fact]
		public void EditaCampos()
		{
			Assert.Equal("12.345.678/0001-95", plugin_enotaralrotro.EditaCnpj("12345678000195"));
			// Short inputs are left-padded with zeros before masking. For example, 11 digits
			// become 14, giving 00.045.678/0001-95; a 9-digit CPF pads to 11 and a 7-digit CEP to
			// 8.
			Assert.Equal("00.045.678/0001-95", plugin_enotaralrotro.EditaCnpj("45678000195"));
			Assert.Equal("123.456.789-09", plugin_enotaralrotro.EditaCpf("12345678909"));
			Assert.Equal("001.234.567-89", plugin_enotaralrotro.EditaCpf("123456789"));
			Assert.Equal("14025-000", plugin_enotaralrotro.EditaCep("14025000"));
			Assert.Equal("01525-000", plugin_enotaralrotro.EditaCep("1525000"));
		}
	}
}
