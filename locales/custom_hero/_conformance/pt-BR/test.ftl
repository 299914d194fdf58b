# Conformance resource, pt-BR.
-brand = Custom Hero
greeting = Olá, { $name }!
gold = { NUMBER($amount) } ouro
items =
    { NUMBER($count) ->
        [one] { $count } item
       *[other] { $count } itens
    }
copied = Copiados { $arg1 } de { $arg2 } arquivos
