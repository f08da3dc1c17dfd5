/*
 * Defines the XML shape of an import file for XmlSerializer: a root element with no namespace that
 * holds repeated "nota" records. Each record is a flat set of one receipt's number and date,
 * customer identity and address, amounts, status code and service-location code. Element names are
 * unqualified. The plugin in this folder fills these objects field by field and serializes them to
 * disk.
 */
using System.Xml;
using nfsetipos;
using nfsecomum;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace nfse_enotaralrotro
{
    #region importacao

	/// <summary>
	/// Root element "importacao" in the empty namespace. The whole document is this object plus its
	/// items array.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class importacao {
		
		/// <summary>
		/// Each array entry is written as a sibling "nota" element directly under the root, with no
		/// wrapping container element. A null array writes no nota elements.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("nota", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public importacaoNota[] items;
	}

	/// <summary>
	/// One receipt record. XmlSerializer writes public fields in declaration order, so reordering
	/// these fields changes the element order in the output file. Null string fields are left out
	/// entirely.
	/// </summary>
	public class importacaoNota {
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string rps_numero;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string rps_data;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_nome;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_cnpjcpf;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_inscrmunicipal;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_logradouro;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_numero;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_complemento;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_bairro;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_cep;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_municipio;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_uf;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string tomador_email;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string discriminacao;
		
		/// <summary>
		/// Decimal fields are value types, so they are always written, even when zero.
		/// XmlSerializer writes them in invariant form with a '.' separator.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal valortotal;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal valordeducoes;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal basecalculo;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal valoriss;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal issretido;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public decimal credito;
		
		/// <summary>
		/// The plugin always sets estado to "N". It sets localservico to "D" or "F", and fills
		/// localservico_municipio_uf only in the "F" case.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string estado;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string codservico;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string localservico;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string localservico_municipio_uf;
	}

    #endregion    
} // namespace nfse_enotaralrotro {
