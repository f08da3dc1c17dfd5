/*
 * Turns a lot of service receipts into an import XML file written to a folder, instead of calling
 * a remote service. BeltaroEnviarLoteRps maps each receipt through ConverteEnviarLoteRpsEnvio,
 * serializes the result and rewrites the XML declaration to ISO-8859-1. It then writes the file
 * under the url path and answers with a success message in the ABRASF response format. The other
 * operations only log and return the shared not-implemented reply. The Edita helpers left-pad
 * digit strings with zeros and insert punctuation, and no state is kept between calls.
 */
using System;
using System.Text;
using nfsetipos;
using nfsecomum;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using nfse_enotaralrotro;

namespace plugins
{
	public class plugin_enotaralrotro : IPluginSolucao
	{
		/// <summary>
		/// Versao reports VERSAONOVA, while VERSAO only labels log lines.
		/// </summary>
		const string VERSAONOVA = "2";
		const string VERSAO = "v2 16/02/2017";
		const string NAMESPACE = "";

		public void Versao(ref string versao)
		{
			versao = VERSAONOVA;
		}

		/// <summary>
		/// Production and homologation get the same value.
		/// </summary>
		public void RetornaURLs(ref string producao, ref string homologacao)
		{
			producao = "PASTA_COMPARTILHADA_NO_SERVIDOR";
			homologacao = "PASTA_COMPARTILHADA_NO_SERVIDOR";
		}

		#region BeltaroEnviarLoteRps assíncrono
		public void BeltaroEnviarLoteRps(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
		{
			Log.WriteLine("plugin_enotaralrotro BeltaroEnviarLoteRps " + VERSAO);

			importacao imp = ConverteEnviarLoteRpsEnvio(envio, envio.EnviarLoteRpsEnvio);
			
			// The initial capacity of 512000 bytes is only a starting size; the stream grows if
			// the serialized lot is larger.
			System.IO.Stream xml = new System.IO.MemoryStream(512000);
			XmlSerializer serializer = new XmlSerializer(typeof(importacao));
			// An XmlTextWriter built with a null encoding writes UTF-8 and leaves the encoding
			// attribute out of the declaration, which is why the declaration text is rewritten
			// below.
			serializer.Serialize(new XmlTextWriter(xml, null) { Formatting = Formatting.Indented }, imp);
			// The stream must be rewound after writing, or the read that follows returns nothing.
			xml.Seek(0, SeekOrigin.Begin);
			Byte[] contents = new Byte[xml.Length];
			xml.Read(contents, 0, (int)xml.Length);
			string buf = Encoding.UTF8.GetString(contents);
			// The declaration now names ISO-8859-1 to match the StreamWriter below. If the
			// serializer emits the declaration in any other form, this Replace changes nothing.
			buf = buf.Replace("<?xml version=\"1.0\"?>", "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>");
			Log.WriteLine("ENVIO convertido\r\n" + buf);

			XmlDocument doc = new XmlDocument();
			// Reloading with default whitespace handling drops the indentation, so OuterXml is
			// compact. It keeps the rewritten declaration.
			doc.LoadXml(buf);
			// The certificate is optional and here is only logged.
			if (certificado != null)
			{
				Log.WriteLine("certificado versao:" + certificado.Version);
				Log.WriteLine("certificado expira:" + certificado.GetExpirationDateString());
			}

			buf = doc.OuterXml;
			Log.WriteLine("ENVIO assinado\r\n" + buf);

			// ".xml" is appended only when the name has no dot anywhere. For example, "lote1"
			// becomes "lote1.xml", while "lote.v2" is kept as it is.
			string arq = envio.Arquivo;
			if (!arq.Contains("."))
			{
				arq += ".xml";
			}
			// Overwrites any existing file. Characters outside Latin-1 are replaced by the
			// encoder's fallback.
			StreamWriter fp = new StreamWriter(Path.Combine(url, arq), false, Encoding.GetEncoding("ISO-8859-1"));
			fp.WriteLine(doc.OuterXml);
			fp.Close();

			resposta = "<EnviarLoteRpsResposta xmlns=\"http://www.abrasf.org.br/nfse.xsd\"><ListaMensagemRetorno><MensagemRetorno><Codigo>00</Codigo><Mensagem>Arquivo " + Path.Combine(url, arq) + " gerado com sucesso</Mensagem></MensagemRetorno></ListaMensagemRetorno></EnviarLoteRpsResposta>";
		}
		#endregion

		#region BeltaroEnviarLoteRpsSincrono
		public void BeltaroEnviarLoteRpsSincrono(BeltaroEnviarLoteRpsEnvio envio, string url, X509Certificate2 certificado, int tentativas, int intervalo, ref string resposta)
		{
			Log.WriteLine("plugin_enotaralrotro BeltaroEnviarLoteRpsSincrono " + VERSAO);
			resposta = Rotinas.OperacaoNaoImplementada("EnviarLoteRpsSincrono");
		}
		#endregion

		#region BeltaroConsultarLoteRps
		public void BeltaroConsultarLoteRps(BeltaroConsultarLoteRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
		{
			Log.WriteLine("plugin_enotaralrotro BeltaroConsultarLoteRps " + VERSAO);
			resposta = Rotinas.OperacaoNaoImplementada("ConsultarLoteRps");
		}
		#endregion

		#region BeltaroConsultarNfseRps
		public void BeltaroConsultarNfseRps(BeltaroConsultarNfseRpsEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
		{
			Log.WriteLine("plugin_enotaralrotro BeltaroConsultarNfseRps " + VERSAO);
			resposta = Rotinas.OperacaoNaoImplementada("ConsultarNfseRps");
		}
		#endregion

		#region BeltaroConsultarNfse
		public void BeltaroConsultarNfse(BeltaroConsultarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
		{
			Log.WriteLine("plugin_enotaralrotro BeltaroConsultarNfse " + VERSAO);
			resposta = Rotinas.OperacaoNaoImplementada("ConsultarNfse");
		}
		#endregion

		#region BeltaroCancelarNfse
		public void BeltaroCancelarNfse(BeltaroCancelarNfseEnvio envio, string url, X509Certificate2 certificado, ref string resposta)
		{
			Log.WriteLine("plugin_enotaralrotro BeltaroCancelarNfse " + VERSAO);
			resposta = Rotinas.OperacaoNaoImplementada("CancelarNfse");
		}
		#endregion

		#region funcoes/rotinas privadas
		/// <summary>
		/// Builds one nota per receipt, with the array sized by QuantidadeRps, so ListaRps needs at
		/// least that many entries. ComplementoRps is matched to receipts by the same index i.
		/// </summary>
		private importacao ConverteEnviarLoteRpsEnvio(BeltaroEnviarLoteRpsEnvio envio, EnviarLoteRpsEnvio orig)
		{
			importacao imp = new importacao();
			imp.items = new importacaoNota[orig.LoteRps.QuantidadeRps];
			for (int i = 0; i < orig.LoteRps.QuantidadeRps; i++)
			{
				int codigoMunEnvio = 0, codigoMunEntrega = 0;
				string municipioUf = "";
				tcInfRps rps = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico.Rps;
				tcInfDeclaracaoPrestacaoServico dps = orig.LoteRps.ListaRps[i].InfDeclaracaoPrestacaoServico;
				tcDadosServico servico = dps.Servico;
				tcDadosTomador tomador = dps.Tomador;
				tcValoresDeclaracaoServico valores = servico.Valores;

				// codigoMunEntrega stays 0 unless the customer has an address, so a customer
				// without an address and a nonzero service municipality ends up in the "F" branch
				// with an empty municipioUf.
				codigoMunEnvio = servico.CodigoMunicipio;

				imp.items[i] = new importacaoNota();
				imp.items[i].rps_numero = rps.IdentificacaoRps.Numero;
				imp.items[i].rps_data = rps.DataEmissao.ToString("yyyy-MM-dd");
				if (tomador != null)
				{
					imp.items[i].tomador_nome = tomador.RazaoSocial;
					if (tomador.IdentificacaoTomador != null)
					{
						if (tomador.IdentificacaoTomador.CpfCnpj != null)
						{
							// Only Cnpj is formatted as a CNPJ; any other choice is formatted as a
							// CPF.
							if (tomador.IdentificacaoTomador.CpfCnpj.ItemElementName == nfsetipos.ItemChoiceType.Cnpj)
								imp.items[i].tomador_cnpjcpf = EditaCnpj(tomador.IdentificacaoTomador.CpfCnpj.Item);
							else
								imp.items[i].tomador_cnpjcpf = EditaCpf(tomador.IdentificacaoTomador.CpfCnpj.Item);
						}
						imp.items[i].tomador_inscrmunicipal = tomador.IdentificacaoTomador.InscricaoMunicipal;
					}
					if (tomador.Endereco != null)
					{
						imp.items[i].tomador_logradouro = tomador.Endereco.Endereco;
						imp.items[i].tomador_numero = tomador.Endereco.Numero;
						imp.items[i].tomador_complemento = tomador.Endereco.Complemento;
						imp.items[i].tomador_bairro = tomador.Endereco.Bairro;
						imp.items[i].tomador_cep = tomador.Endereco.Cep;
						// The municipality name comes only from ComplementoRps, and the length
						// check guards the index. Without it the name stays null, and municipioUf
						// becomes, for example, "/SP".
						if (envio.ComplementoRps != null && envio.ComplementoRps.Length > i)
						{
							imp.items[i].tomador_municipio = envio.ComplementoRps[i].NomeMunicipioTomador;
						}
						imp.items[i].tomador_uf = tomador.Endereco.Uf;
						codigoMunEntrega = tomador.Endereco.CodigoMunicipio;
						municipioUf = imp.items[i].tomador_municipio + "/" + imp.items[i].tomador_uf;
					}
					if (tomador.Contato != null)
					{
						imp.items[i].tomador_email = tomador.Contato.Email;
					}
				}
				else
				{
					// With no customer, fixed zero-filled formatted CNPJ and CEP are written, and
					// every other customer field is left out.
					imp.items[i].tomador_cnpjcpf = "00.000.000/0000-00";
					imp.items[i].tomador_cep = "00000-000";
				}
				imp.items[i].discriminacao = servico.Discriminacao;
				// The N2 round trip rounds to two decimals. Both formatting and parsing use the
				// current culture, so group separators survive. In en-US, 1234.567 becomes
				// "1,234.57" and then 1234.57.
				imp.items[i].valortotal = Convert.ToDecimal(valores.ValorServicos.ToString("N2"));
				decimal valDedu = 0.00m;
				if (valores.ValorDeducoesSpecified)
					valDedu = valores.ValorDeducoes;
				imp.items[i].valordeducoes = Convert.ToDecimal(valDedu.ToString("N2"));
				// The base is services minus deductions minus the unconditional discount, for
				// example 1000 − 100 − 50 = 850.
				decimal valBasecalc = valores.ValorServicos - valDedu - valores.DescontoIncondicionado;
				imp.items[i].basecalculo = Convert.ToDecimal(valBasecalc.ToString("N2"));
				// When IssRetido is 1, the ISS amount goes to issretido; otherwise it goes to
				// valoriss. The other field is zero, so exactly one of the two carries the amount.
				if (dps.Servico.IssRetido == 1)
				{
					imp.items[i].valoriss = Convert.ToDecimal((0).ToString("N2"));
					imp.items[i].issretido = Convert.ToDecimal(valores.ValorIss.ToString("N2"));
				}
				else
				{
					imp.items[i].issretido = Convert.ToDecimal((0).ToString("N2"));
					imp.items[i].valoriss = Convert.ToDecimal(valores.ValorIss.ToString("N2"));
				}
				imp.items[i].credito = Convert.ToDecimal((0).ToString("N2"));
				imp.items[i].estado = "N";
				imp.items[i].codservico = servico.ItemListaServico;
				// "D" means the service municipality equals the customer's address municipality.
				// "F" carries the "name/UF" text built above.
				if (codigoMunEnvio == codigoMunEntrega)
				{
					imp.items[i].localservico = "D";
					imp.items[i].localservico_municipio_uf = "";
				}
				else
				{
					imp.items[i].localservico = "F";
					imp.items[i].localservico_municipio_uf = municipioUf;
				}
			}
			return imp;
		}
		#endregion

		#region utilitarios para edicao de campos
		/// <summary>
		/// Left-pads to 14 digits and applies the mask; characters beyond 14 are ignored. For
		/// example, "1234567000189" becomes "01234567000189" and then "01.234.567/0001-89".
		/// </summary>
		public static string EditaCnpj(string buf)
		{
			const string padding = "00000000000000";
			if (buf.Length < 14)
				buf = padding.Substring(0, 14 - buf.Length) + buf;
			return buf.Substring(0, 2) + "." + buf.Substring(2, 3) + "." + buf.Substring(5, 3) + "/" + buf.Substring(8, 4) + "-" + buf.Substring(12, 2);
		}

		/// <summary>
		/// Left-pads to 11 digits. For example, "123456789" becomes "00123456789" and then
		/// "001.234.567-89".
		/// </summary>
		public static string EditaCpf(string buf)
		{
			const string padding = "00000000000";
			if (buf.Length < 11)
				buf = padding.Substring(0, 11 - buf.Length) + buf;
			return buf.Substring(0, 3) + "." + buf.Substring(3, 3) + "." + buf.Substring(6, 3) + "-" + buf.Substring(9, 2);
		}

		/// <summary>
		/// Left-pads to 8 digits. For example, "1310100" becomes "01310100" and then "01310-100".
		/// </summary>
		public static string EditaCep(string buf)
		{
			const string padding = "00000000";
			if (buf.Length < 8)
				buf = padding.Substring(0, 8 - buf.Length) + buf;
			return buf.Substring(0, 5) + "-" + buf.Substring(5, 3);
		}

		#endregion
	}
}
