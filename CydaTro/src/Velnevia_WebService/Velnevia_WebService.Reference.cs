namespace CydaTro.Velnevia_WebService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ClassificacaoPeriodicicidade {
        
        Padrao,
        
        Mensal,
        
        Bimestral,
        
        Trimestral,
        
        Quadrimestral,
        
        Semestral,
        
        Anual,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum Entidade {
        
        User,
        
        Tarefa,
        
        Cliente,
        
        TipoTarefa,
        
        Questionario,
        
        PalavraChave,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum EnumColunaAlteracaoOrcamento {
        
        Etapa,
        
        Desconto,
        
        CustoAdicional,
        
        QuantidadeProduto,
        
        Produto,
        
        EstoqueProduto,
        
        Tarefa,
        
        Cliente,
        
        UsuarioSolicitante,
        
        DataSolicitacao,
        
        Contato,
        
        Observacao,
        
        ValorUnitarioProduto,
        
        NomeLead,
        
        Anexo,
        
        ContatoCliente,
        
        DescontoProduto,
        
        Servico,
        
        QuantidadeServico,
        
        ValorUnitarioServico,
        
        DescontoServico,
        
        QuantidadeCustoAdicional,
        
        ValorUnitarioCustoAdicional,
        
        NotaInterna,
    }
        
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4161.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum EnumTipoAlteracao {
        
        Inclusao,
        
        Alteracao,
        
        Exclusao,
    }
}
