// Stand-in for the NFS-e host program's assembly nfsetipos (its classes for the ABRASF 2.x nfse.xsd),
// which can't be had here: only the members that the plug-in reads.
using System;
using System.Xml.Serialization;

namespace nfsetipos
{
	public class EnviarLoteRpsEnvio
	{
		public tcLoteRps LoteRps;
	}

	public class tcLoteRps
	{
		public int QuantidadeRps;
		[XmlArrayItem("Rps")]
		public tcDeclaracaoPrestacaoServico[] ListaRps;
	}

	public class tcDeclaracaoPrestacaoServico
	{
		public tcInfDeclaracaoPrestacaoServico InfDeclaracaoPrestacaoServico;
	}

	public class tcInfDeclaracaoPrestacaoServico
	{
		public tcInfRps Rps;
		public tcDadosServico Servico;
		public tcDadosTomador Tomador;
	}

	public class tcInfRps
	{
		public tcIdentificacaoRps IdentificacaoRps;
		public DateTime DataEmissao;
	}

	public class tcIdentificacaoRps
	{
		public string Numero;
	}

	public class tcDadosServico
	{
		public tcValoresDeclaracaoServico Valores;
		public sbyte IssRetido; // 1 sim, 2 não
		public string ItemListaServico;
		public string Discriminacao;
		public int CodigoMunicipio;
	}

	public class tcValoresDeclaracaoServico
	{
		public decimal ValorServicos;
		public decimal ValorDeducoes;
		public bool ValorDeducoesSpecified;
		public decimal ValorIss;
		public decimal DescontoIncondicionado;
	}

	public class tcDadosTomador
	{
		public tcIdentificacaoTomador IdentificacaoTomador;
		public string RazaoSocial;
		public tcEndereco Endereco;
		public tcContato Contato;
	}

	public class tcIdentificacaoTomador
	{
		public tcCpfCnpj CpfCnpj;
		public string InscricaoMunicipal;
	}

	public class tcCpfCnpj
	{
		[XmlElement("Cnpj", typeof(string))]
		[XmlElement("Cpf", typeof(string))]
		[XmlChoiceIdentifier("ItemElementName")]
		public string Item;
		[XmlIgnore]
		public ItemChoiceType ItemElementName;
	}

	public enum ItemChoiceType { Cnpj, Cpf }

	public class tcEndereco
	{
		public string Endereco;
		public string Numero;
		public string Complemento;
		public string Bairro;
		public int CodigoMunicipio;
		public string Uf;
		public string Cep;
	}

	public class tcContato
	{
		public string Email;
	}
}
